namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A control of the standard set: its kind and the hover-help entry it shows.
    /// </summary>
    public interface IStandardControl
    {
        StandardControlType ControlType { get; }

        string HoverHelpControlTag { get; set; }
    }
}
