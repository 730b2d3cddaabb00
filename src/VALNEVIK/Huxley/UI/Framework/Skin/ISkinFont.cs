using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// The fonts of a skin: the one for labels (and the rows of lists), and the heading font H4
    /// (list headers).
    /// </summary>
    public interface ISkinFont
    {
        Font Labels { get; }

        Font H4 { get; }
    }
}
