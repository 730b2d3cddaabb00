namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The controller behind a view.
    /// </summary>
    public interface IController
    {
        IUIProductProfile ProductProfile { get; }
    }
}
