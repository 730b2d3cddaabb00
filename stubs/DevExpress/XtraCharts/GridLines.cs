// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraCharts
{
    /// <summary>The lines drawn across the pane at the value axis' ticks.</summary>
    public class GridLines
    {
        public Color Color { get; set; } = Color.LightGray;
    }
}
