namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A control that can be held hidden whatever else sets Visible.
    /// </summary>
    public interface ICanForceHidden
    {
        bool ForceHidden { get; set; }
    }
}
