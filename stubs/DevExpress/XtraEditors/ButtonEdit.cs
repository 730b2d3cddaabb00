// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A text editor with the buttons of its settings drawn at its right end.</summary>
    public class ButtonEdit : TextEdit
    {
        internal const int ButtonWidth = 17;
        private int _pressedButton = -1;

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        internal override int ButtonsWidth => Properties.Buttons.Count(b => b.Visible) * ButtonWidth;

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemButtonEdit();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var cache = new GraphicsCache(e.Graphics))
            {
                var painter = EditorButtonPainter.Create(LookAndFeel);
                for (var i = 0; i < Properties.Buttons.Count; i++)
                {
                    if (!Properties.Buttons[i].Visible)
                    {
                        continue;
                    }

                    var state = !Enabled ? ObjectState.Disabled : i == _pressedButton ? ObjectState.Pressed : ObjectState.Normal;
                    var args = new EditorButtonObjectInfoArgs(cache, GetButtonBounds(i), state);
                    painter.DrawObject(args);
                    // Every visible button gets the same arrow glyph here; DevExpress draws each
                    // button's glyph from its Kind.
                    painter.DrawArrow(args, args.Bounds);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            for (var i = 0; i < Properties.Buttons.Count; i++)
            {
                if (e.Button == MouseButtons.Left && !ReadOnly && GetButtonBounds(i).Contains(e.Location))
                {
                    _pressedButton = i;
                    Invalidate();
                    // Presses reach only OnEditorButtonPressed, empty in this class, and mouse-up
                    // raises nothing; the DevExpress ButtonEdit raises its ButtonPressed and
                    // ButtonClick events.
                    OnEditorButtonPressed(Properties.Buttons[i]);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_pressedButton >= 0)
            {
                _pressedButton = -1;
                Invalidate();
            }
        }

        /// <summary>Where the button with the index is drawn.</summary>
        internal Rectangle GetButtonBounds(int index)
        {
            if (!Properties.Buttons[index].Visible)
            {
                return Rectangle.Empty;
            }

            var border = BorderWidth;
            var visible = Properties.Buttons.Count(b => b.Visible);
            var position = Properties.Buttons.Take(index).Count(b => b.Visible);
            var right = Width - border - (ButtonsWidth - visible * ButtonWidth);
            return new Rectangle(right - (visible - position) * ButtonWidth, border, ButtonWidth, Height - 2 * border);
        }

        /// <summary>Called when the user presses one of the buttons.</summary>
        internal virtual void OnEditorButtonPressed(EditorButton button)
        {
        }
    }
}
