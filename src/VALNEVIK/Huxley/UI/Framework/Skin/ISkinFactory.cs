namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// Gives behaviours the component skin of a skin.
    /// </summary>
    public interface ISkinFactory
    {
        ComponentSkin GetComponentSkin(HuxleySkin skin);
    }
}
