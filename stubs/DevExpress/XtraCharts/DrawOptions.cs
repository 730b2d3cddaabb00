// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>How a point is about to be drawn; a CustomDrawSeriesPoint handler may change it.</summary>
    public class DrawOptions
    {
        internal DrawOptions(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    /// <summary>A bar: filled in Color, or from Color to Color2 with gradient fill options.</summary>
    public class BarDrawOptions : DrawOptions
    {
        internal BarDrawOptions(Color color)
            : base(color)
        {
        }

        public RectangleFillStyle FillStyle { get; } = new RectangleFillStyle();
    }

    /// <summary>A pie slice.</summary>
    public class PieDrawOptions : DrawOptions
    {
        internal PieDrawOptions(Color color)
            : base(color)
        {
        }
    }
}
