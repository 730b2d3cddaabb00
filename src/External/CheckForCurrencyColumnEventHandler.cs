/*
 * Delegate type for handlers receiving CheckForCurrencyColumnArgs.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public delegate void CheckForCurrencyColumnEventHandler(object sender, CheckForCurrencyColumnArgs e);
}
