/*
 * Delegate type for handlers that receive ListHeaderEventArgs.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public delegate void ListHeaderEventHandler(object sender, ListHeaderEventArgs e);
}
