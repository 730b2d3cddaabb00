/*
 * Styles one DevExpress editor by its field state. ApplyStyle picks a single look from the flags
 * in the order disabled, read-only, mandatory, pre-filled, and otherwise restores the skin.
 * Setting a flag changes nothing on screen until ApplyStyle is called again. The static style
 * methods can also be used directly on any editor; under Windows high contrast they leave colours
 * alone and change only the border style.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls
{
    public class FieldDisplayState
    {
        /// <summary>
        /// May be null, in which case ApplyStyle does nothing.
        /// </summary>
        private readonly BaseEdit _control;

        #region Properties

        /// <summary>
        /// When false, ApplyStyle leaves the editor's appearance untouched.
        /// </summary>
        [Browsable(true)]
        public bool CustomStylesEnabled { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsMandatory { get; set; }

        public bool IsPreFilled { get; set; }

        #endregion

        /// <summary>
        /// IsPreFilled is not set here and so starts false.
        /// </summary>
        public FieldDisplayState(BaseEdit control)
        {
            IsReadOnly = false;
            IsMandatory = false;
            CustomStylesEnabled = true;
            _control = control;
        }

        public void ApplyStyle()
        {
            if (!CustomStylesEnabled) return;
            if (_control == null) return;
            // A disabled editor gets the skin look even when other flags are set, and read-only
            // outranks mandatory, so a read-only mandatory field is styled read-only.
            if (!_control.Enabled)
                RestoreSkinStyle(_control);
            else if (IsReadOnly)
                ApplyReadOnlyStyle(_control);
            else if (IsMandatory)
                ApplyMandatoryStyle(_control);
            else if (IsPreFilled)
                ApplyPreFilledStyle(_control);
            else
                RestoreSkinStyle(_control);
        }

        public static void ApplyReadOnlyStyle(BaseEdit control)
        {
            if (!SystemInformation.HighContrast)
            {
                control.Properties.Appearance.BackColor = FormattingColors.ReadOnlyFieldBackColor;
                control.Properties.Appearance.BorderColor = FormattingColors.ReadOnlyFieldBorderColor;
                control.Properties.Appearance.Options.UseBackColor = true;
                control.Properties.Appearance.Options.UseBorderColor = true;
            }

            control.BorderStyle = BorderStyles.Simple;
        }

        public static void ApplyMandatoryStyle(BaseEdit control)
        {
            if (!SystemInformation.HighContrast)
            {
                control.Properties.Appearance.BackColor = FormattingColors.MandatoryFieldBackColor;
                control.Properties.Appearance.BorderColor = FormattingColors.MandatoryFieldBorderColor;
                control.Properties.Appearance.Options.UseBackColor = true;
                control.Properties.Appearance.Options.UseBorderColor = true;
            }
            control.BorderStyle = BorderStyles.Simple;
        }

        private static void ApplyPreFilledStyle(BaseEdit control)
        {
            if (!SystemInformation.HighContrast)
            {
                // Unlike the other styles, this also changes the text colour and sets BackColor2
                // to the same colour as BackColor.
                control.Properties.Appearance.ForeColor = FormattingColors.PreFilledFieldForeColor;
                control.Properties.Appearance.BorderColor = FormattingColors.PreFilledFieldBorderColor;
                control.Properties.Appearance.BackColor = FormattingColors.PreFilledFieldBackColor;
                control.Properties.Appearance.BackColor2 = FormattingColors.PreFilledFieldBackColor;
                control.Properties.Appearance.Options.UseBackColor = true;
                control.Properties.Appearance.Options.UseBorderColor = true;
            }

            control.BorderStyle = BorderStyles.Simple;
        }

        /// <summary>
        /// Turning the Use options off lets the skin's colours show again, even though standard
        /// colours are assigned.
        /// </summary>
        public static void RestoreSkinStyle(BaseEdit control)
        {
            if (!SystemInformation.HighContrast)
            {
                control.Properties.Appearance.BackColor = FormattingColors.StandardFieldBackColor;
                control.Properties.Appearance.BorderColor = FormattingColors.StandardFieldBorderColor;
                control.Properties.Appearance.Options.UseBackColor = false;
                control.Properties.Appearance.Options.UseBorderColor = false;
            }
            
            control.BorderStyle = BorderStyles.Default;
        }
    }
}
