namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An amount whose value can be changed.
    /// </summary>
    public interface IUIMutableAmount : IUIAmount
    {
    }
}
