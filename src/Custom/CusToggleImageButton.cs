/*
 * A radio button drawn as a push button that shows one image while checked and another while
 * unchecked. The two images are kept in fields. SetImageDisplay copies the one matching Checked
 * into Image after each check-state change and whenever the unchecked image is assigned. If the
 * image for the current state is null, Image keeps whatever it held before.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Standard;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    /// <summary>
    /// A toggle button which switches different images based on the Checked state.
    /// </summary>
    public class CusToggleImageButton : StaRadioButton
    {
        #region Data Members

        private Image m_ImageChecked;
        private Image m_ImageUnChecked;

        #endregion

        #region Public Properties

        public Image ImageChecked
        {
            get { return m_ImageChecked; }
            // Assigning the checked image does not refresh Image; it only shows after the next
            // check-state change.
            set { m_ImageChecked = value; }
        }

        public Image ImageUnChecked
        {
            get { return m_ImageUnChecked; }
            set
            {
                m_ImageUnChecked = value;
                SetImageDisplay();
            }
        }

        #endregion

        #region Constructors

        public CusToggleImageButton()
        {
            // Button appearance makes the radio button render as a push button that stays pressed
            // while checked.
            Appearance = Appearance.Button;

            SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer |
                     ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
            
            UpdateStyles();
        }

        #endregion

        #region Overriden Methods

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            SetImageDisplay();
        }

        #endregion

        #region Private Helpers

        private void SetImageDisplay()
        {
            if (Checked)
            {
                if (m_ImageChecked != null)
                {
                    Image = m_ImageChecked;
                }
            }
            else
            {
                if (m_ImageUnChecked != null)
                {
                    Image = m_ImageUnChecked;
                }
            }
        }

        #endregion
    }
}
