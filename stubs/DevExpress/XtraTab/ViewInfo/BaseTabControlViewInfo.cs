// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Linq;
using DevExpress.XtraTab.Registrator;

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>
    /// The calculated tab control: the header strip at the top, laid out by the header view info
    /// of its paint style, the page area below it, and the page the mouse is over.
    /// </summary>
    public class BaseTabControlViewInfo
    {
        private XtraTabPage _hotTrackedTabPage;

        public BaseTabControlViewInfo(IXtraTab tabControl, BaseViewInfoRegistrator registrator)
        {
            Owner = (XtraTabControl)tabControl;
            HeaderInfo = registrator.CreateHeaderViewInfo(this);
        }

        public BaseTabHeaderViewInfo HeaderInfo { get; }

        /// <summary>The page whose header is highlighted; setting it repaints the headers.</summary>
        public XtraTabPage HotTrackedTabPage
        {
            get => _hotTrackedTabPage;
            set
            {
                if (_hotTrackedTabPage != value)
                {
                    _hotTrackedTabPage = value;
                    Owner.Invalidate();
                }
            }
        }

        internal XtraTabControl Owner { get; }

        internal Rectangle PageBounds { get; private set; }

        internal void CalcViewInfo(Rectangle bounds)
        {
            var headerHeight = HeaderInfo.CalcHeight(Owner);
            HeaderInfo.Calc(Owner, new Rectangle(bounds.X, bounds.Y, bounds.Width, headerHeight));
            PageBounds = new Rectangle(bounds.X, bounds.Y + headerHeight, bounds.Width, bounds.Height - headerHeight);
        }

        /// <summary>The page whose header is at the point, or null.</summary>
        internal XtraTabPage CalcHitPage(Point point)
        {
            return HeaderInfo.AllPages.FirstOrDefault(p => p.Bounds.Contains(point))?.Page as XtraTabPage;
        }
    }
}
