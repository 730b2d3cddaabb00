// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraCharts
{
    /// <summary>
    /// The side of the pane an axis is drawn on: Near is the bottom (or the left side of a rotated
    /// diagram) for the argument axis, Far the opposite side.
    /// </summary>
    public enum AxisAlignment
    {
        Near,
        Far
    }
}
