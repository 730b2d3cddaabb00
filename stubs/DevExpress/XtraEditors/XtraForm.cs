// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A form with look-and-feel settings. When its handle is made, and after each look-and-feel
    /// change, it asks GetAllowSkin whether to take the skin's colours; the plain skin's form
    /// colours are the system control colours.
    /// </summary>
    public class XtraForm : Form, ISupportLookAndFeel
    {
        public XtraForm()
        {
            LookAndFeel = new UserLookAndFeel(this);
            LookAndFeel.StyleChanged += (s, e) => ApplySkin();
        }

        public UserLookAndFeel LookAndFeel { get; }

        /// <summary>The effect around the form's border (plain forms draw none).</summary>
        public FormBorderEffect FormBorderEffect { get; set; }

        bool ISupportLookAndFeel.IgnoreChildren => false;

        /// <summary>Whether the form is drawn with the skin of its look-and-feel.</summary>
        protected virtual bool GetAllowSkin()
        {
            return LookAndFeel.ActiveStyle == LookAndFeelStyle.Skin && !LookAndFeel.ActiveLookAndFeel.UseWindowsXPTheme;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ApplySkin();
        }

        private void ApplySkin()
        {
            if (IsHandleCreated && GetAllowSkin())
            {
                BackColor = SystemColors.Control;
                ForeColor = SystemColors.ControlText;
            }

            Invalidate(true);
        }
    }
}
