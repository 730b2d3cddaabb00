namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The outcome a validation finding reports; any other code than Success is a failure.
    /// </summary>
    public enum UIValidationCode
    {
        Success
    }
}
