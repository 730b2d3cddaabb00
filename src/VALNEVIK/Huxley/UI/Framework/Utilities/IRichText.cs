using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// A run of text with its own look; where it has none, the given default is used.
    /// </summary>
    public interface IRichText
    {
        string Text { get; }

        Font GetFont(Font defaultFont);

        Color GetForeColor(Color defaultForeColor);
    }
}
