/*
 * Delegate for DrilldownStateArgs handlers, plus a four-value drill-down state enum.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public delegate void DrilldownStateEventHandler(object sender, DrilldownStateArgs e);

    public enum DrillDownState
    {
        Enabled,
        Disabled,
        Special,
        Hidden
    }
}
