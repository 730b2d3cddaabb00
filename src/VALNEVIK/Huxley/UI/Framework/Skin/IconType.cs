namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// The icon a control shows beside its text.
    /// </summary>
    public enum IconType
    {
    }
}
