// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraGrid.Controls
{
    /// <summary>A small flat button drawn as a cross, such as the find panel's close or clear button.</summary>
    public class CloseButton : SimpleButton
    {
        public CloseButton()
        {
            Size = new Size(18, 18);
        }

        /// <summary>The control whose look the button follows (the layout control that holds it).</summary>
        public Control StyleController { get; set; }

        public ToolTipController ToolTipController { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            var back = Focused ? SystemColors.ControlLight : Parent?.BackColor ?? SystemColors.Control;
            e.Graphics.Clear(back);
            using (var pen = new Pen(Enabled ? SystemColors.ControlDarkDark : SystemColors.GrayText, 2))
            {
                var inset = Width / 4;
                e.Graphics.DrawLine(pen, inset, inset, Width - inset, Height - inset);
                e.Graphics.DrawLine(pen, Width - inset, inset, inset, Height - inset);
            }

            if (Focused)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(1, 1, Width - 2, Height - 2));
            }
        }
    }
}
