// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>The range an axis covers: with AutoSideMargins it reaches past the values to whole ticks.</summary>
    public class WholeRange
    {
        public bool AutoSideMargins { get; set; } = true;
    }
}
