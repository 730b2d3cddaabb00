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

        internal TextBoxMaskBox(TextEdit ownerEdit)
        {
            OwnerEdit = ownerEdit;
            BorderStyle = BorderStyle.None;
            HideSelection = true;
        }

        public TextEdit OwnerEdit { get; }

        /// <summary>The mask in force in the box, copied from the editor's settings.</summary>
        public MaskProperties Mask { get; } = new MaskProperties();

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

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            OwnerEdit.OnMaskBoxMouseWheel(e);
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

            base.WndProc(ref m);
        }
    }
}
