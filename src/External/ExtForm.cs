/*
 * Base form that uses the default look and feel at run time, turns off skinning, and on Windows 7
 * or later adds an extended window style when the handle is created.
 */
using System;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtForm : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;

        public ExtForm()
        {
            InitializeComponent();

            // Skips the look-and-feel settings in the designer.
            if (!DesignMode)
            {
                LookAndFeel.UseDefaultLookAndFeel = true;
                LookAndFeel.UseWindowsXPTheme = false;
            }
        }

        /// <summary>
        /// Returning false keeps this form from being drawn with a skin.
        /// </summary>
        protected override bool GetAllowSkin()
        {
            return false;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                Version ver = Environment.OSVersion.Version;
                // For Windows 7 and above, best results when window is WS_EX_COMPOSITED
                if (ver.Major > 6 || ((ver.Major == 6) && (ver.Minor >= 1)))
                    cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Scales child controls by font size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

    }
}
