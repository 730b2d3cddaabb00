namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An amount that can show another value in its own currency.
    /// </summary>
    public interface IUIAmountProjector
    {
        IUIAmount GetProjectedAmount(decimal value);
    }
}
