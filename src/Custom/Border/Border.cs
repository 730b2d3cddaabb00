/*
 * Describes a border as a width, a color and a corner radius. Its designer attributes let it show
 * as an expandable, serialisable property group. Two borders are equal when all three parts are
 * equal, and the hash combines the same three parts, so equal borders hash alike.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Border
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Category("Border")]
    public class Border : IEquatable<Border>
    {
        /// <summary>
        /// One shared instance. Width, Color and Radius have setters, so assigning to them alters
        /// it for every holder. Default() builds a fresh border with the same zero width and
        /// transparent color on each call.
        /// </summary>
        public static readonly Border Empty = new Border(0, Color.Transparent);

        public static Border Default()
        {
            return new Border(0, Color.Transparent);
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(0)]
        public float Width
        {
            get; set;
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(typeof(Color), "Transparent")]
        public Color Color
        {
            get; set;
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BorderRadius Radius
        {
            get; set;
        }

        public Border(float borderWidth, Color color) : this(borderWidth, color, new BorderRadius(0))
        {
        }

        public Border(float borderWidth, Color color, BorderRadius radius)
        {
            Width = borderWidth;
            Color = color;
            Radius = radius;
        }

        /// <summary>
        /// Gives a zero-width, transparent border that only carries a corner radius.
        /// </summary>
        public Border(int radius) : this(0, Color.Transparent, new BorderRadius(radius))
        {
        }

        /// <summary>
        /// Returns true when both are the same reference, including both null, and false when
        /// exactly one is null; otherwise it defers to Equals(Border).
        /// </summary>
        public static bool operator ==(Border b1, Border b2)
        {
            if ((object)b1 == (object)b2) return true;
            if ((object)b1 == null) return false;
            if ((object)b2 == null) return false;
            return b1.Equals(b2);
        }

        public static bool operator !=(Border b1, Border b2)
        {
            return !(b1 == b2);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Border);
        }

        /// <summary>
        /// other != null goes through operator !=, whose null checks use object casts, so it never
        /// recurses back into this method.
        /// </summary>
        public bool Equals(Border other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other != null)
            {
                if (Width.Equals(other.Width) &&
                    Color.Equals(other.Color) &&
                    Radius.Equals(other.Radius))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// XOR of the three part hashes, matching the three parts Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return Width.GetHashCode() ^ Color.GetHashCode() ^ Radius.GetHashCode();
        }
    }
}
