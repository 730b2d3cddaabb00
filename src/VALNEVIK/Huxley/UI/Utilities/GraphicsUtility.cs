using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Shapes for drawing, and facts about the display a control is drawn on.
    /// </summary>
    public static class GraphicsUtility
    {
        /// <summary>
        /// True when the control's display is scaled to 125% (120 dpi).
        /// </summary>
        public static bool Is125PercentDisplay(Control control)
        {
            using (Graphics graphics = control.CreateGraphics())
            {
                return (int)graphics.DpiX == 120;
            }
        }

        /// <summary>
        /// The outline of the rectangle, moved in by inset on every side, with the given corners
        /// rounded to radius (all four when none are named); the other corners, and every corner
        /// of radius 0, stay square.
        /// </summary>
        public static GraphicsPath RoundedRect(RectangleF rect, int radius, int inset = 0,
            Corner corners = Corner.TopLeft | Corner.TopRight | Corner.BottomLeft | Corner.BottomRight)
        {
            rect.Inflate(-inset, -inset);
            if (radius <= 0)
            {
                corners = 0;
            }

            float diameter = radius * 2;
            var path = new GraphicsPath();

            AddCorner(path, corners.HasFlag(Corner.TopLeft), rect.Left, rect.Top, rect.Left, rect.Top, diameter, 180);
            AddCorner(path, corners.HasFlag(Corner.TopRight), rect.Right - diameter, rect.Top, rect.Right, rect.Top, diameter, 270);
            AddCorner(path, corners.HasFlag(Corner.BottomRight), rect.Right - diameter, rect.Bottom - diameter, rect.Right, rect.Bottom, diameter, 0);
            AddCorner(path, corners.HasFlag(Corner.BottomLeft), rect.Left, rect.Bottom - diameter, rect.Left, rect.Bottom, diameter, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// A quarter circle whose box starts at (arcX, arcY), or the square corner point itself.
        /// </summary>
        private static void AddCorner(GraphicsPath path, bool rounded, float arcX, float arcY, float cornerX, float cornerY, float diameter, float startAngle)
        {
            if (rounded)
            {
                path.AddArc(arcX, arcY, diameter, diameter, startAngle, 90);
            }
            else
            {
                path.AddLine(cornerX, cornerY, cornerX, cornerY);
            }
        }
    }
}
