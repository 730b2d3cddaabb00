// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>How a bar is filled: solid while Options is null.</summary>
    public class RectangleFillStyle
    {
        public FillOptionsBase Options { get; set; }
    }

    /// <summary>The settings of a fill mode.</summary>
    public abstract class FillOptionsBase
    {
    }

    /// <summary>A fill from the top in the draw options' colour to the bottom in Color2.</summary>
    public class RectangleGradientFillOptions : FillOptionsBase
    {
        public Color Color2 { get; set; }
    }
}
