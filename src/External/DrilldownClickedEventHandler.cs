/*
 * Delegate type for handlers receiving DrilldownClickedArgs.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public delegate void DrilldownClickedEventHandler(object sender, DrilldownClickedArgs e);
}
