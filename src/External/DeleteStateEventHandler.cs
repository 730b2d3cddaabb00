/*
 * Delegate for DeleteStateArgs handlers, plus a four-value delete state enum.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public delegate void DeleteStateEventHandler(object sender, DeleteStateArgs e);

    public enum DeleteState
    {
        Enabled,
        Disabled,
        Special,
        Hidden
    }
}
