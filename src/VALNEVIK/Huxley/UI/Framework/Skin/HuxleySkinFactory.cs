using VALNEVIK.Huxley.UI.Framework.Skin.Definition.ComponentSkin;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// Every skin is drawn by the palette skin, with the colours of the skin manager's palette.
    /// </summary>
    public class HuxleySkinFactory : ISkinFactory
    {
        private readonly SkinPalette _palette;

        public HuxleySkinFactory(SkinPalette palette)
        {
            _palette = palette;
        }

        public ComponentSkin GetComponentSkin(HuxleySkin skin)
        {
            return new PaletteComponentSkin(skin, _palette);
        }
    }
}
