// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Drawing
{
    /// <summary>Plain drawing calls on a given Graphics.</summary>
    public class GraphicsPaint
    {
        public void FillRectangle(Graphics graphics, Brush brush, Rectangle rect)
        {
            graphics.FillRectangle(brush, rect);
        }

        /// <summary>Draws the source part of the image into the destination; disabled images are drawn grey.</summary>
        public void DrawImage(Graphics graphics, Image image, Rectangle dest, Rectangle source, bool enabled)
        {
            if (enabled)
            {
                graphics.DrawImage(image, dest, source, GraphicsUnit.Pixel);
                return;
            }

            using (var part = new Bitmap(dest.Width, dest.Height))
            {
                using (var g = Graphics.FromImage(part))
                {
                    g.DrawImage(image, new Rectangle(Point.Empty, dest.Size), source, GraphicsUnit.Pixel);
                }

                ControlPaint.DrawImageDisabled(graphics, part, dest.X, dest.Y, Color.Transparent);
            }
        }
    }
}
