using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// A run of text, optionally in its own colour and in a style of the default font.
    /// </summary>
    public class RichText : IRichText
    {
        private readonly Color? _foreColor;
        private readonly FontStyle? _fontStyle;
        private Font _defaultFont;
        private Font _font;

        public RichText(string text)
        {
            Text = text;
        }

        public RichText(string text, Color foreColor) : this(text)
        {
            _foreColor = foreColor;
        }

        public RichText(string text, Color foreColor, FontStyle fontStyle) : this(text, foreColor)
        {
            _fontStyle = fontStyle;
        }

        public string Text { get; }

        /// <summary>
        /// The default font in this run's style; the styled font is made once per default font.
        /// </summary>
        public Font GetFont(Font defaultFont)
        {
            if (_fontStyle == null)
            {
                return defaultFont;
            }

            if (_font == null || _defaultFont != defaultFont)
            {
                _defaultFont = defaultFont;
                _font = new Font(defaultFont, _fontStyle.Value);
            }

            return _font;
        }

        public Color GetForeColor(Color defaultForeColor)
        {
            return _foreColor ?? defaultForeColor;
        }
    }
}
