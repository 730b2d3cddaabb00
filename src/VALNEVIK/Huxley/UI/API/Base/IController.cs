namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The controller behind a view.
    /// </summary>
    public interface IController
    {
        IUIProductProfile ProductProfile { get; }

        /// <summary>The context the view runs in: its saved layouts and its validation state.</summary>
        IUIContext Context { get; }
    }
}
