/*
 * A close button for popup forms, captioned Close with a Cancel dialog result. On click it closes
 * its own form, or the parent form when its form is top-level, not modal and parented by an MDI
 * container.
 */
using System;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Standard;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    /// <summary> 
    /// Button class.  Close Button for popup form
    /// </summary> 
    public class CusCloseButton : StaButton
    {
        #region Constructors

        public CusCloseButton() 
        { 
            InitializeComponent(); 
        }

        #endregion

        #region Public Events

        protected override void OnClick(EventArgs e) 
        {
            base.OnClick(e);

            // FindForm returns null when the button is not hosted on a form, and then the click
            // closes nothing.
            var form = FindForm();
            if (form != null)
            {
                if (form.TopLevel && form.Modal == false && form.ParentForm != null && form.ParentForm.IsMdiContainer)
                {
                    form.ParentForm.Close();
                }
                else
                {
                    form.Close();
                }
            }
        } 

        #endregion

        #region Private Methods

        private void InitializeComponent() 
        { 
            SuspendLayout();
            Text = "&Close";            
            DialogResult = DialogResult.Cancel;
            ResumeLayout(false); 
        }

        #endregion
    }
}
