// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;

namespace DevExpress.Utils.Menu
{
    /// <summary>Asks a menu item painter for the size of an item.</summary>
    public class DXMeasureItemEventArgs : EventArgs
    {
        public DXMeasureItemEventArgs(Graphics graphics, Size maxImageSize)
        {
            Graphics = graphics;
            MaxImageSize = maxImageSize;
        }

        public Graphics Graphics { get; }

        public Size MaxImageSize { get; }

        public int ItemWidth { get; set; }

        public int ItemHeight { get; set; }
    }
}
