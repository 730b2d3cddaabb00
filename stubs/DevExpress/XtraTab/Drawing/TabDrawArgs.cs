// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Drawing
{
    /// <summary>What a tab painter draws on: the cache of the paint and the calculated control.</summary>
    public class TabDrawArgs
    {
        public TabDrawArgs(GraphicsCache cache, BaseTabControlViewInfo viewInfo, Rectangle bounds)
        {
            Cache = cache;
            ViewInfo = viewInfo;
            Bounds = bounds;
        }

        public GraphicsCache Cache { get; }

        public Graphics Graphics => Cache.Graphics;

        public BaseTabControlViewInfo ViewInfo { get; }

        public Rectangle Bounds { get; }
    }
}
