namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// What a tool strip item's tag image marks, and so where it is drawn.
    /// </summary>
    public enum TagType
    {
        MenuItem
    }
}
