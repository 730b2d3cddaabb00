// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>The pane the series are plotted in, framed unless BorderVisible is false.</summary>
    public class XYDiagramPane
    {
        public bool BorderVisible { get; set; } = true;
    }
}
