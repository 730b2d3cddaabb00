using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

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
            int RadiusOf(Corner corner) => radius > 0 && corners.HasFlag(corner) ? radius : 0;

            return new BorderRadius(0)
            {
                TopLeft = RadiusOf(Corner.TopLeft),
                TopRight = RadiusOf(Corner.TopRight),
                BottomLeft = RadiusOf(Corner.BottomLeft),
                BottomRight = RadiusOf(Corner.BottomRight)
            }.GetPath(rect);
        }
    }
}
