namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Whether the object on screen is being edited (Update) or at rest (None).
    /// </summary>
    public enum ObjectValidationState
    {
        None,
        Update
    }
}
