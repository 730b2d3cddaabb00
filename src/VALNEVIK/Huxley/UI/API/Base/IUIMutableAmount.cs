namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An amount of money that a screen may change.
    /// </summary>
    public interface IUIMutableAmount : IUIAmount
    {
    }
}
