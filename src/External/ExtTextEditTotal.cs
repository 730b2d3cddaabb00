/*
 * Shows a read-only, right-aligned total. Once the control is created at run time, it applies its
 * mask as the display format and drops out of the tab order. Its disabled, focused and read-only
 * appearances all get a light control colour, control text colour and far alignment.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtTextEditTotal : ExtTextEdit
    {
        private System.ComponentModel.IContainer components;

        public ExtTextEditTotal()
        {
            InitializeComponent();
        }

        public ExtTextEditTotal(System.ComponentModel.IContainer container)
        {
            // Registering with the container lets the container dispose this control along with
            // its other components.
            container.Add(this);
            InitializeComponent();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Skipped in the designer, so these settings apply only at run time.
            if (base.DesignMode) return;
            
            // The mask formats the displayed text as well as the edited text.
            Properties.Mask.UseMaskAsDisplayFormat = true;
            Properties.ReadOnly = true;
            Properties.LookAndFeel.UseWindowsXPTheme = true;
            TabStop = false;

            Properties.Appearance.Options.UseTextOptions = true;
            // No trimming, so a long total is not cut short with an ellipsis.
            Properties.Appearance.TextOptions.Trimming = Trimming.None;
            // Each of the three states gets the same colours and alignment, so the box looks
            // unchanged whether it is disabled, focused or read-only.
            Properties.AppearanceDisabled.BackColor = System.Drawing.SystemColors.ControlLight;
            Properties.AppearanceDisabled.ForeColor = System.Drawing.SystemColors.ControlText;
            Properties.AppearanceDisabled.Options.UseBackColor = true;
            Properties.AppearanceDisabled.Options.UseForeColor = true;
            Properties.AppearanceDisabled.Options.UseTextOptions = true;
            Properties.AppearanceDisabled.TextOptions.HAlignment = HorzAlignment.Far;
            Properties.AppearanceFocused.BackColor = System.Drawing.SystemColors.ControlLight;
            Properties.AppearanceFocused.ForeColor = System.Drawing.SystemColors.ControlText;
            Properties.AppearanceFocused.Options.UseBackColor = true;
            Properties.AppearanceFocused.Options.UseForeColor = true;
            Properties.AppearanceFocused.Options.UseTextOptions = true;
            Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;
            Properties.AppearanceReadOnly.BackColor = System.Drawing.SystemColors.ControlLight;
            Properties.AppearanceReadOnly.ForeColor = System.Drawing.SystemColors.ControlText;
            Properties.AppearanceReadOnly.Options.UseBackColor = true;
            Properties.AppearanceReadOnly.Options.UseForeColor = true;
            Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            Properties.AppearanceReadOnly.TextOptions.HAlignment = HorzAlignment.Far;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
