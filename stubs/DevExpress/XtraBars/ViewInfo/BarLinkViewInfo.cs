// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraBars.ViewInfo
{
    /// <summary>A link as it is drawn: the link and its bounds.</summary>
    public class BarLinkViewInfo
    {
        internal BarLinkViewInfo(BarItemLink link)
        {
            Link = link;
        }

        public BarItemLink Link { get; }

        public Rectangle Bounds => Link.Bounds;
    }
}
