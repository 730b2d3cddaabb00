/*
 * Appends one corner of a rounded shape to a path as a 90-degree arc from startAngle, drawn inside
 * a square of side 2*radius whose top-left is location.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VALNEVIK.Huxley.UI.Controls.Extensions
{
    public static class GraphicsPathEtensions
    {
        public static void AddCorner(this GraphicsPath path, PointF location, int radius, int startAngle)
        {
            float diameter = radius*2f;

            // A zero radius adds a zero-length line so the corner point still joins the path.
            if (diameter == 0)
            {
                path.AddLine(location.X, location.Y, location.X, location.Y);
            }
            else
            {
                path.AddArc(location.X, location.Y, diameter, diameter, startAngle, 90);
            }
        }
    }
}
