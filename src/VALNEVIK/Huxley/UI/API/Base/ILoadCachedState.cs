namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A control that keeps state between visits of a screen (a grid's column layout) and
    /// puts it back on request.
    /// </summary>
    public interface ILoadCachedState
    {
        void LoadCachedState();
    }
}
