using System.Drawing;
using System.Drawing.Drawing2D;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Drawing helpers on Graphics.
    /// </summary>
    public static class GraphicsExtensions
    {
        /// <summary>
        /// Fills a rectangle with rounded corners of the given radius and draws its outline with
        /// the pen.
        /// </summary>
        public static void DrawRoundedRectangle(this Graphics graphics, Rectangle bounds, int radius, Pen pen, Color fillColor)
        {
            using (var path = new GraphicsPath())
            using (var brush = new SolidBrush(fillColor))
            {
                var diameter = radius * 2;
                if (diameter <= 0)
                {
                    path.AddRectangle(bounds);
                }
                else
                {
                    path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
                    path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
                    path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
                    path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
                    path.CloseFigure();
                }

                graphics.FillPath(brush, path);
                graphics.DrawPath(pen, path);
            }
        }
    }
}
