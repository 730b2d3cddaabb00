/*
 * A read-only balance display built on ExtTextEdit. When the control is first created at run time,
 * it restyles its Properties into a borderless, right-aligned, near-white field and formats the
 * value with EditMask. EditMask is read only inside OnCreateControl and GetMaskType, so a mask set
 * after creation does not change the shown format. InitializeComponent also fills a separate
 * repository item with C2 formats and fixes the control's anchoring and tab stop.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    // this extended control is used throughout to display currency formatted text - it should be suitable for read-only
    // balances, etc. It controls behaviour when disabled
    // and other things to do with lookandfeel and borders
    public class ExtTextEditBalance : ExtTextEdit
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit fProperties;
        /// <summary>
        /// Defaults to the currency format string. This is also the designer default, so "c" is not
        /// serialized.
        /// </summary>
        private string _editMask = "c";

        public ExtTextEditBalance()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The container overload adds the control to its owner before initializing it.
        /// </summary>
        public ExtTextEditBalance(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// The mask to use - defaults to 'c' - currency.
        /// </summary>
        [
            Browsable(true),
            DefaultValue("c")
        ]
        public string EditMask
        {
            get { return _editMask; }
            set { _editMask = value; }
        }

        /// <summary>
        /// Initialise the control to provide consistent formatting
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // In the designer the method stops here, leaving the design-time appearance untouched.
            if (DesignMode)
            {
                return;
            }

            // Colour 254,254,254 is used for the normal back colour and for the read-only back,
            // gradient and border colours alike, so those states render the same.
            System.Drawing.Color nearWhite = Color.FromArgb(254, 254, 254);

            // core appearance
            Properties.Appearance.BackColor = nearWhite;
            Properties.Appearance.Options.UseBackColor = true;
            Properties.Appearance.Options.UseTextOptions = true;
            Properties.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            Properties.Appearance.TextOptions.Trimming = Trimming.None;

            // use 'windowtext' colour which would always match the windowing system
            Properties.AppearanceDisabled.ForeColor = SystemColors.WindowText;
            Properties.AppearanceDisabled.Options.UseForeColor = true;

            // when the editor is entered set alignment of right
            Properties.AppearanceFocused.TextOptions.HAlignment = HorzAlignment.Far;

            Properties.AppearanceReadOnly.BackColor = nearWhite;
            Properties.AppearanceReadOnly.BackColor2 = nearWhite;
            Properties.AppearanceReadOnly.BorderColor = nearWhite;
            Properties.AppearanceReadOnly.ForeColor = SystemColors.WindowText;
            Properties.AppearanceReadOnly.Options.UseBackColor = true;
            Properties.AppearanceReadOnly.Options.UseBorderColor = true;
            Properties.AppearanceReadOnly.Options.UseForeColor = true;
            Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            Properties.AppearanceReadOnly.TextOptions.Trimming = Trimming.None;
            Properties.AppearanceReadOnly.TextOptions.HAlignment = HorzAlignment.Far;

            Properties.BorderStyle = BorderStyles.NoBorder;

            // EditMask feeds the display format, the edit format and the input mask, so all three
            // read the same pattern. With the default "c", a value shows as currency in the
            // current culture.
            Properties.DisplayFormat.FormatString = EditMask;
            Properties.DisplayFormat.FormatType = FormatType.Numeric;
            Properties.EditFormat.FormatString = EditMask;
            Properties.EditFormat.FormatType = FormatType.Numeric;

            Properties.Mask.EditMask = EditMask;
            Properties.Mask.UseMaskAsDisplayFormat = true;
            Properties.Mask.MaskType = GetMaskType();

            // balance controls are never editable
            Properties.ReadOnly = true;
            Properties.Enabled = true;
        }

        /// <summary>
        /// Chooses a numeric mask when EditMask starts with c or n in either case, for example "c",
        /// "C2" or "n0". Any other pattern, such as "d" or "0.00", gets no mask type. EditMask must
        /// not be null, because StartsWith is called on it directly.
        /// </summary>
        private DevExpress.XtraEditors.Mask.MaskType GetMaskType()
        {
            if (EditMask.StartsWith("c", StringComparison.InvariantCultureIgnoreCase) ||
                EditMask.StartsWith("n", StringComparison.InvariantCultureIgnoreCase))
            {
                return MaskType.Numeric;
            }
            return MaskType.None;
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // fProperties
            // 
            this.fProperties.Appearance.Options.UseTextOptions = true;
            this.fProperties.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.None;
            this.fProperties.AppearanceDisabled.BackColor = System.Drawing.SystemColors.ControlLight;
            this.fProperties.AppearanceDisabled.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fProperties.AppearanceDisabled.Options.UseBackColor = true;
            this.fProperties.AppearanceDisabled.Options.UseForeColor = true;
            this.fProperties.AppearanceFocused.BackColor = System.Drawing.SystemColors.ControlLight;
            this.fProperties.AppearanceFocused.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fProperties.AppearanceFocused.Options.UseBackColor = true;
            this.fProperties.AppearanceFocused.Options.UseForeColor = true;
            this.fProperties.AppearanceReadOnly.BackColor = System.Drawing.SystemColors.ControlLight;
            this.fProperties.AppearanceReadOnly.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fProperties.AppearanceReadOnly.Options.UseBackColor = true;
            this.fProperties.AppearanceReadOnly.Options.UseForeColor = true;
            this.fProperties.DisplayFormat.FormatString = "C2";
            this.fProperties.EditFormat.FormatString = "C2";
            this.fProperties.LookAndFeel.UseWindowsXPTheme = true;
            this.fProperties.Mask.EditMask = "C2";
            this.fProperties.Mask.UseMaskAsDisplayFormat = false;
            this.fProperties.Name = "fProperties";
            this.fProperties.ReadOnly = true;
            // 
            // ExtTextEditBalance
            // 
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.TabStop = false;
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
