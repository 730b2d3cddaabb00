/*
 * Returns a new Rectangle moved by dx and dy with its size kept, leaving the original value
 * unchanged.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.Extensions
{
    public static class RectangleExtensions
    {
        public static Rectangle OffsetEx(this Rectangle rectangle, int dx = 0, int dy = 0)
        {
            return new Rectangle(rectangle.X + dx, rectangle.Y + dy, rectangle.Width, rectangle.Height);
        }
    }
}
