// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>How a legend lines up its items: in a column or in a row.</summary>
    public enum LegendDirection
    {
        TopToBottom,
        LeftToRight
    }
}
