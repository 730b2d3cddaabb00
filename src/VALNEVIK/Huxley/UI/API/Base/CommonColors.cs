using System.Drawing;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The system colours the controls share, by the name of their use.
    /// </summary>
    public static class CommonColors
    {
        public const string ReadOnly = "ReadOnly";

        public const string DisabledText = "DisabledText";

        /// <summary>The colour of the use; the window colour for a use it does not know.</summary>
        public static Color GetSystemColor(string use)
        {
            switch (use)
            {
                case ReadOnly:
                    return FormattingColors.ReadOnlyFieldBackColor;
                case DisabledText:
                    return SystemColors.GrayText;
                default:
                    return SystemColors.Window;
            }
        }
    }
}
