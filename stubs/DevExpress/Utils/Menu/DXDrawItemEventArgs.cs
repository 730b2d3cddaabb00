// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils.Menu
{
    /// <summary>Asks a menu item painter to draw an item in its bounds and state.</summary>
    public class DXDrawItemEventArgs : EventArgs
    {
        public DXDrawItemEventArgs(GraphicsCache cache, Rectangle bounds, DrawItemState state, Size maxImageSize)
        {
            Cache = cache;
            Bounds = bounds;
            State = state;
            MaxImageSize = maxImageSize;
        }

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache.Graphics;

        public Rectangle Bounds { get; }

        public DrawItemState State { get; }

        public Size MaxImageSize { get; }
    }
}
