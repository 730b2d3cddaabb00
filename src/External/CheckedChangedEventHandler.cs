/*
 * Delegate type for handlers receiving CheckedChangedArgs.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public delegate void CheckedChangedEventHandler(object sender, CheckedChangedArgs e);
}
