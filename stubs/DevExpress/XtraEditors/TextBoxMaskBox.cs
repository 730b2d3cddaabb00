// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// The text box a text editor hosts for typing. It hands its keys, clicks and focus changes to
    /// the editor first, drops typed characters the editor's mask does not allow, and asks the
    /// editor for its popup menu on a right click.
    /// </summary>
    public class TextBoxMaskBox : MaskBox
    {
        private const int WmContextMenu = 0x007B;
        private const int WmMouseWheel = 0x020A;

        internal TextBoxMaskBox(TextEdit ownerEdit)
        {
            OwnerEdit = ownerEdit;
            BorderStyle = BorderStyle.None;
            HideSelection = true;
        }

        public TextEdit OwnerEdit { get; }

        /// <summary>The mask in force in the box, copied from the editor's settings.</summary>
        public MaskProperties Mask { get; } = new MaskProperties();

        /// <summary>The text as the user edits it.</summary>
        public string EditText => Text;

        /// <summary>The text the box shows.</summary>
        public string MaskBoxText => Text;

        /// <summary>Shows a text in the box without taking it as the value.</summary>
        public void OverrideDisplayText(string text)
        {
            OwnerEdit.ShowText(text);
        }

        /// <summary>The value of the text; setting it sets the editor's value.</summary>
        public object EditValue
        {
            get => OwnerEdit.EditValue;
            set => OwnerEdit.EditValue = value;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            OwnerEdit.OnMaskBoxKeyDown(e);
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            OwnerEdit.OnMaskBoxKeyPress(e);
            if (!e.Handled)
            {
                base.OnKeyPress(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            OwnerEdit.OnMaskBoxKeyUp(e);
            if (!e.Handled)
            {
                base.OnKeyUp(e);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OwnerEdit.OnMaskBoxTextChanged();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            OwnerEdit.OnMaskBoxFocusChanged(e, true);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            OwnerEdit.OnMaskBoxFocusChanged(e, false);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            OwnerEdit.OnMaskBoxClick(e, false);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            OwnerEdit.OnMaskBoxClick(e, true);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            OwnerEdit.OnMaskBoxMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            OwnerEdit.OnMaskBoxMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            OwnerEdit.OnMaskBoxMouseMove(e);
        }

        /// <summary>MouseWheel handlers get DXMouseEventArgs; one that sets Handled keeps the editor from spinning.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            var args = DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e);
            base.OnMouseWheel(args);
            OwnerEdit.OnMaskBoxMouseWheel(args);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            OwnerEdit.OnMaskBoxHover(true);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            OwnerEdit.OnMaskBoxHover(false);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WmContextMenu)
            {
                // A menu asked for from the keyboard comes with -1 as its position.
                var fromKeyboard = m.LParam.ToInt64() == -1;
                OwnerEdit.ShowMenu(fromKeyboard ? new System.Drawing.Point(Left, Bottom) : OwnerEdit.PointToClient(Cursor.Position));
                return;
            }

            if (m.Msg == WmMouseWheel)
            {
                // The box hands the wheel to its editor itself (OnMouseWheel), so the message is
                // not also passed on to the editor's window.
                var position = PointToClient(new System.Drawing.Point(unchecked((short)m.LParam.ToInt64()), unchecked((short)(m.LParam.ToInt64() >> 16))));
                OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, position.X, position.Y, unchecked((short)(m.WParam.ToInt64() >> 16))));
                return;
            }

            base.WndProc(ref m);
        }
    }
}
