namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The kind of view a form shows.
    /// </summary>
    public enum UIViewType
    {
        Unknown,
        Invalid,
        Unspecified,
        List
    }
}
