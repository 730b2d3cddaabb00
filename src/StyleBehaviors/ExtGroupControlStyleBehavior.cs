/*
 * Saves and restores the caption appearance of an ExtGroupControl. Backup copies the caption font,
 * fore colour and the UseFont and UseForeColor flags into fields. Restore writes them back onto
 * Parent, and each method then defers to the base. Restore relies on Backup having run first;
 * otherwise the fields still hold their default values.
 */
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Framework.Skin;
using System.Drawing;
using VALNEVIK.Huxley.UI.Controls.External;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtGroupControlStyleBehavior : DevExpressBehavior<ExtGroupControl>
    {
        /// <summary>
        /// These four fields hold only the values seen at the most recent Backup, and a later
        /// Backup overwrites them.
        /// </summary>
        private Font _originalAppearanceCaptionFont;

        private Color _originalAppearanceCaptionForeColor;

        private bool _originalAppearanceCaptionOptionsUseFont;

        private bool _originalAppearanceCaptionOptionsUseForeColor;

        public ExtGroupControlStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) 
            : base(skinManager, skinFactory)
        {
        }

        protected override void Backup(ExtGroupControl component)
        {
            // The fields are captured before base.Backup runs.
            _originalAppearanceCaptionFont = component.AppearanceCaption.Font;
            _originalAppearanceCaptionForeColor = component.AppearanceCaption.ForeColor;
            _originalAppearanceCaptionOptionsUseFont = component.AppearanceCaption.Options.UseFont;
            _originalAppearanceCaptionOptionsUseForeColor = component.AppearanceCaption.Options.UseForeColor;

            base.Backup(component);
        }

        protected override void Restore()
        {
            // The values are written before their Use flags, so the saved flags end up as the
            // final state whatever the value setters do to them.
            Parent.AppearanceCaption.Font = _originalAppearanceCaptionFont;
            Parent.AppearanceCaption.ForeColor = _originalAppearanceCaptionForeColor;
            Parent.AppearanceCaption.Options.UseFont = _originalAppearanceCaptionOptionsUseFont;
            Parent.AppearanceCaption.Options.UseForeColor = _originalAppearanceCaptionOptionsUseForeColor;

            // The caption values are put back before the base Restore runs.
            base.Restore();
        }
    }
}
