namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Marks the standard main menu.
    /// </summary>
    public interface IStandardMainMenu
    {
    }
}
