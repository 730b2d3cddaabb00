using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    /// <summary>
    /// Button class with the text and image aligned to the left. The client size of the control 
    /// wont change when the text length changes
    /// </summary>
    public class CusLeftImageButton : ExtSimpleButton
    {
        #region Constructors

        /// <summary>
        /// A fixed width keeps the control the same size when its text changes.
        /// </summary>
        public CusLeftImageButton()
        {
            AutoSizeWidth = false;
            ImageAlign = ContentAlignment.MiddleLeft;
            TextAlign = ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// The alignment is forced again on every paint so that later property changes cannot move
        /// the image or text.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            ImageAlign = ContentAlignment.MiddleLeft;
            TextAlign = ContentAlignment.MiddleLeft;
            base.OnPaint(e);
        }

        #endregion
    }
}
