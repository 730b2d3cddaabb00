namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The product the application runs as; messages are localised for it.
    /// </summary>
    public interface IUIProductProfile
    {
    }
}
