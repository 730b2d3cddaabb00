using System.Drawing;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The colours that mark an editor as read-only, mandatory or pre-filled, and the standard
    /// ones it returns to.
    /// </summary>
    public static class FormattingColors
    {
        public static Color ReadOnlyFieldBackColor => SystemColors.Control;

        public static Color ReadOnlyFieldBorderColor => SystemColors.ControlDark;

        public static Color MandatoryFieldBackColor => Color.FromArgb(255, 250, 225);

        public static Color MandatoryFieldBorderColor => Color.FromArgb(214, 164, 0);

        public static Color PreFilledFieldForeColor => Color.FromArgb(90, 90, 90);

        public static Color PreFilledFieldBorderColor => Color.FromArgb(120, 160, 210);

        public static Color PreFilledFieldBackColor => Color.FromArgb(236, 244, 252);

        public static Color StandardFieldBackColor => SystemColors.Window;

        public static Color StandardFieldBorderColor => SystemColors.ControlDark;
    }
}
