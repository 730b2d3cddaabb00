namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// The application's skins; each name is also the suite's skin name. Standard and v1 are the
    /// original looks, under which controls keep their own settings.
    /// </summary>
    public enum HuxleySkin
    {
        Standard,
        v1,
        v2,
        Normal,
        Skinned
    }
}
