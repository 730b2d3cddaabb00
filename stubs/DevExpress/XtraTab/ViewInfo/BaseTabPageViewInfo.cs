// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>
    /// The calculated header of one page: its bounds, the slot for its image (as wide as
    /// ImageSize, empty when that is empty) and the bounds of its text.
    /// </summary>
    public class BaseTabPageViewInfo
    {
        public BaseTabPageViewInfo(IXtraTabPage page)
        {
            Page = page;
        }

        public IXtraTabPage Page { get; }

        /// <summary>The size of the image slot; the plain headers have no image.</summary>
        public virtual Size ImageSize => Size.Empty;

        public Rectangle Bounds { get; internal set; }

        public Rectangle Image { get; internal set; }

        internal Rectangle TextBounds { get; set; }

        /// <summary>Whether the page is the selected one.</summary>
        public bool IsActiveState => Page is XtraTabPage page && page.TabControl?.SelectedTabPage == page;
    }
}
