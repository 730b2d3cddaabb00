// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Where arguments and values fall in a diagram's pane: arguments in equal slots along the
    /// bottom (down the left side when rotated), or along the opposite side when Far; values up the
    /// pane (along it when rotated).
    /// </summary>
    internal sealed class DiagramAxes
    {
        private readonly ValueScale _scale;

        public DiagramAxes(Rectangle pane, bool rotated, bool far, ValueScale scale, int arguments)
        {
            Pane = pane;
            Rotated = rotated;
            Far = far;
            _scale = scale;
            Slot = (rotated ? pane.Height : pane.Width) / (float)arguments;
        }

        public Rectangle Pane { get; }

        public bool Rotated { get; }

        public bool Far { get; }

        public float Slot { get; }

        public float SlotStart(int argument)
        {
            return (Rotated ? Pane.Top : Pane.Left) + argument * Slot;
        }

        public float Value(double value)
        {
            var position = (float)_scale.Position(value);
            return Rotated ? Pane.Left + position * Pane.Width : Pane.Bottom - position * Pane.Height;
        }

        public PointF Point(int argument, double value)
        {
            var middle = SlotStart(argument) + Slot / 2;
            return Rotated ? new PointF(Value(value), middle) : new PointF(middle, Value(value));
        }

        /// <summary>The point outside the pane, distance away from the axis, at an argument's tick.</summary>
        public PointF ArgumentTick(int argument, float distance)
        {
            var middle = SlotStart(argument) + Slot / 2;
            return Rotated
                ? new PointF(Far ? Pane.Right + distance : Pane.Left - distance, middle)
                : new PointF(middle, Far ? Pane.Top - distance : Pane.Bottom + distance);
        }
    }
}
