// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>A palette's colour, with the second colour a gradient fill ends in.</summary>
    public class PaletteEntry
    {
        public PaletteEntry(Color color)
        {
            Color = Color2 = color;
        }

        public Color Color { get; set; }

        public Color Color2 { get; set; }
    }
}
