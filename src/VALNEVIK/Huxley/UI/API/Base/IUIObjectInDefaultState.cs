namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An object that can tell it still holds only its defaults, so nothing was entered into it yet.
    /// </summary>
    public interface IUIObjectInDefaultState
    {
        bool IsObjectInDefaultState { get; }
    }
}
