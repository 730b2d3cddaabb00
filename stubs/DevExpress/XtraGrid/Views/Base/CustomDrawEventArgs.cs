// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// Hands a part of the view to a handler before it is drawn; the part is drawn the default
    /// way unless the handler sets Handled.
    /// </summary>
    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
        {
            Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
        }

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache.Graphics;

        public Rectangle Bounds { get; }

        public AppearanceObject Appearance { get; }

        public bool Handled { get; set; }
    }
}
