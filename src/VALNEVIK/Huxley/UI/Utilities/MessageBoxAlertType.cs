namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// The kind of alert, shown by its icon.
    /// </summary>
    public enum MessageBoxAlertType
    {
        Warning
    }
}
