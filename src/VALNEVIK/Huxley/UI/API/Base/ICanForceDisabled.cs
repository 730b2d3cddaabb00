namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A control that can be held disabled whatever else sets Enabled.
    /// </summary>
    public interface ICanForceDisabled
    {
        bool ForceDisabled { get; set; }
    }
}
