// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;

namespace DevExpress.XtraEditors
{
    /// <summary>The image a button shows.</summary>
    public class SimpleButtonImageOptions
    {
        private Image _image;

        internal event EventHandler Changed;

        public Image Image
        {
            get => _image;
            set
            {
                _image = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
