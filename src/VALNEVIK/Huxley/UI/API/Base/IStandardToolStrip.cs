namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Marks the standard tool strip.
    /// </summary>
    public interface IStandardToolStrip
    {
    }
}
