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
            Color.BackColor = name == GridSkins.SkinGridEvenRow ? System.Drawing.Color.FromArgb(242, 245, 250) : System.Drawing.SystemColors.Window;
        }

        public string Name { get; }

        public SkinImage Image { get; }

        public SkinImage Glyph { get; }

        /// <summary>The element's colours: a light back colour for the grid's even rows, the window's otherwise.</summary>
        public SkinColor Color { get; } = new SkinColor();
    }
}
