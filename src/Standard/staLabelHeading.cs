/*
 * staLabelHeading is a StaLabel preset to bold 11pt Arial in a fixed purple. The base constructor
 * runs first, and the inherited OnLayout may still shrink this font once for DPI.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public sealed class staLabelHeading : StaLabel
    {
        #region Designer Code
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        public staLabelHeading()
        {
            Font = new Font(new FontFamily("Arial"), 11, FontStyle.Bold);
            ForeColor = Color.FromArgb(100, 60, 130);
        }
     
    }
}
