/*
 * Holds the per-control settings for a validation tip: whether it pops up on its own, whether it
 * shows on focus, how long it stays, and which severities may pop it. The defaults are read once
 * from app settings into static fields, and IsSeveritySupported checks a message's severity
 * against the configured level.
 */
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Validation
{
    public class BlinkyTipBehavior
    {
        public static bool AutoPopDefault = ConfigurationHelper.Instance.GetAppSetting("BlinkyTipBehavior_AutoPop", true);
        public static int AutoCloseDelayMillisecondsDefault = ConfigurationHelper.Instance.GetAppSetting("BlinkyTipBehavior_AutoCloseDelayMilliseconds", 6000);

        public static Severity SeverityDefault =
            ConfigurationHelper.Instance.GetAppSetting("BlinkyTipBehavior_Severity", Severity.Information);

        public BlinkyTipBehavior()
        {
            AutoPop = AutoPopDefault;
            AutoCloseDelayMilliseconds = AutoCloseDelayMillisecondsDefault;
            Severity = SeverityDefault;
            DisplayOnFocus = true;
        }

        public bool AutoPop { get; set; }
        public bool DisplayOnFocus { get; set; }
        public int AutoCloseDelayMilliseconds { get; set; }
        public Severity Severity { get; set; }
        /// <summary>
        /// Example: with Information configured, a Warning message returns true; with Warning
        /// configured, an Information message returns false. Any other configured value must equal
        /// the flag exactly.
        /// </summary>
        public bool IsSeveritySupported(Severity severityFlag)
        {
            if (Severity == Severity.All)
            {
                return true;
            }

            if (Severity == Severity.Warning)
            {
                return severityFlag.HasFlag(Severity.Warning);
            }

            if (Severity == Severity.Information)
            {
                return severityFlag.HasFlag(Severity.Information) || severityFlag.HasFlag(Severity.Warning);
            }

            return Severity == severityFlag;
        }
    }
}
