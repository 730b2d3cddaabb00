// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using DevExpress.XtraBars.ViewInfo;

namespace DevExpress.XtraBars
{
    public delegate void BarItemCustomDrawEventHandler(object sender, BarItemCustomDrawEventArgs e);

    /// <summary>
    /// A link about to be drawn: where, in which state and with which view info. The handler draws
    /// on Graphics; with Handled set the link's own caption is not drawn.
    /// </summary>
    public class BarItemCustomDrawEventArgs : EventArgs
    {
        public BarItemCustomDrawEventArgs(Graphics graphics, BarLinkViewInfo linkInfo, BarLinkState state)
        {
            Graphics = graphics;
            LinkInfo = linkInfo;
            State = state;
        }

        public Graphics Graphics { get; }

        public BarLinkViewInfo LinkInfo { get; }

        public Rectangle Bounds => LinkInfo.Bounds;

        public BarLinkState State { get; }

        public bool Handled { get; set; }
    }
}
