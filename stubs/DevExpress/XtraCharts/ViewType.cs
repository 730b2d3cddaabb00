// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>How a series is drawn.</summary>
    public enum ViewType
    {
        Bar,
        Line,
        Pie
    }
}
