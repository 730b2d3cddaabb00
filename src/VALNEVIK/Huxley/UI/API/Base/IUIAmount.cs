namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An amount of money in a currency, as a screen shows it.
    /// </summary>
    public interface IUIAmount
    {
    }
}
