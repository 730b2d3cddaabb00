/*
 * Grid lookup editor that draws a single rectangle over its normal painting, using the Border
 * property's colour and width. Nothing extra is drawn when Border equals Border.Empty.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtGridLookUpEdit : GridLookUpEdit, IBorder
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Border.Equals(Border.Empty))
            {
                return;
            }

            using (var pen = new Pen(Border.Color, Border.Width))
            {
                // Adjust the rectangle bounds to account for the pen width
                var rect = new Rectangle(0, 0, Width - 1, Height - 1);
                // The rectangle is one pixel smaller than the control because DrawRectangle puts
                // its right and bottom edges at x+width and y+height.
                e.Graphics.DrawRectangle(pen, rect);
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Border Border { get; set; } = Border.Default();
    }
}
