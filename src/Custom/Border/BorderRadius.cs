using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Border
{
    /// <summary>
    /// The radius of each corner of a border. Two radii are equal when all four corners are.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BorderRadius : IEquatable<BorderRadius>
    {
        public BorderRadius(int radius)
        {
            TopLeft = TopRight = BottomLeft = BottomRight = radius;
        }

        [DefaultValue(0)]
        public int TopLeft { get; set; }

        [DefaultValue(0)]
        public int TopRight { get; set; }

        [DefaultValue(0)]
        public int BottomLeft { get; set; }

        [DefaultValue(0)]
        public int BottomRight { get; set; }

        /// <summary>
        /// The outline of the rectangle with these corners; a corner of radius 0 stays square.
        /// </summary>
        public GraphicsPath GetPath(RectangleF bounds)
        {
            var path = new GraphicsPath();
            AddCorner(path, bounds.Left, bounds.Top, TopLeft, 180);
            AddCorner(path, bounds.Right - TopRight * 2, bounds.Top, TopRight, 270);
            AddCorner(path, bounds.Right - BottomRight * 2, bounds.Bottom - BottomRight * 2, BottomRight, 0);
            AddCorner(path, bounds.Left, bounds.Bottom - BottomLeft * 2, BottomLeft, 90);
            path.CloseFigure();
            return path;
        }

        private static void AddCorner(GraphicsPath path, float x, float y, int radius, float startAngle)
        {
            if (radius <= 0)
            {
                // With no radius, (x, y) is the corner itself.
                path.AddLine(x, y, x, y);
                return;
            }

            path.AddArc(x, y, radius * 2, radius * 2, startAngle, 90);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BorderRadius);
        }

        public bool Equals(BorderRadius other)
        {
            return other != null && TopLeft == other.TopLeft && TopRight == other.TopRight &&
                   BottomLeft == other.BottomLeft && BottomRight == other.BottomRight;
        }

        public override int GetHashCode()
        {
            return TopLeft ^ (TopRight << 8) ^ (BottomLeft << 16) ^ (BottomRight << 24);
        }
    }
}
