// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Skins
{
    /// <summary>
    /// One element of a skin: its background image strip and its glyph strip, one frame per
    /// drawing state (normal, hot, pressed, disabled, selected, checked).
    /// </summary>
    public class SkinElement
    {
        public SkinElement(string name)
        {
            Name = name;
            Image = SkinImage.CreateBackground();
            Glyph = SkinImage.CreateArrowGlyph();
        }

        public string Name { get; }

        public SkinImage Image { get; }

        public SkinImage Glyph { get; }
    }
}
