namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The host of a view: the application hands it in as the form or control that holds the
    /// library's controls.
    /// </summary>
    public interface IViewContainer
    {
    }
}
