namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// The answers an alert offers.
    /// </summary>
    public enum MessageBoxAlertButtons
    {
        YesNo
    }
}
