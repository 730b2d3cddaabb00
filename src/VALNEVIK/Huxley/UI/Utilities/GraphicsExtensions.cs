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
            using (var path = radius > 0 ? GraphicsUtility.RoundedRect(bounds, radius) : new GraphicsPath())
            using (var brush = new SolidBrush(fillColor))
            {
                if (radius <= 0)
                {
                    path.AddRectangle(bounds);
                }

                graphics.FillPath(brush, path);
                graphics.DrawPath(pen, path);
            }
        }
    }
}
