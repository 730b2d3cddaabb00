using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    /// <summary>
    /// The colours of the application's skins.
    /// </summary>
    public class SkinPalette
    {
        public Color White { get; } = Color.White;

        public Color NeutralWeakest { get; } = Color.FromArgb(243, 242, 241);

        public Color NeutralWeakestAlt { get; } = Color.FromArgb(237, 235, 233);

        public Color NeutralWeaker { get; } = Color.FromArgb(200, 198, 196);

        public Color NeutralStronger { get; } = Color.FromArgb(50, 49, 48);

        public Color NeutralStrongestDisabled { get; } = Color.FromArgb(161, 159, 157);

        /// <summary>
        /// Standard and v1 are the original looks.
        /// </summary>
        public static bool IsOriginal(HuxleySkin skin)
        {
            return skin == HuxleySkin.Standard || skin == HuxleySkin.v1;
        }
    }
}
