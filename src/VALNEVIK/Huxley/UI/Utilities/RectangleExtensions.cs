using System.Drawing;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// The corners of a rectangle; Right and Bottom are the first column and row past it, as in
    /// Rectangle.
    /// </summary>
    public static class RectangleExtensions
    {
        public static Point LeftTop(this Rectangle rectangle) => new Point(rectangle.Left, rectangle.Top);

        public static Point RightTop(this Rectangle rectangle) => new Point(rectangle.Right, rectangle.Top);

        public static Point LeftBottom(this Rectangle rectangle) => new Point(rectangle.Left, rectangle.Bottom);

        public static Point RightBottom(this Rectangle rectangle) => new Point(rectangle.Right, rectangle.Bottom);
    }
}
