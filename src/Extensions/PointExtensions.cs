/*
 * Returns a new PointF shifted by integer offsets, each defaulting to zero.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.Extensions
{
    public static class PointExtensions
    {
        public static PointF OffsetEx(this PointF point, int dx = 0, int dy = 0)
        {
            return new PointF(point.X + dx, point.Y + dy);
        }
    }
}
