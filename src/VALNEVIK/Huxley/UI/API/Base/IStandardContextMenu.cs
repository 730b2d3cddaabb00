namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Marks the standard context menu.
    /// </summary>
    public interface IStandardContextMenu
    {
    }
}
