// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraBars.ViewInfo
{
    /// <summary>A link of an edit item as it is drawn.</summary>
    public class BarEditLinkViewInfo : BarLinkViewInfo
    {
        internal BarEditLinkViewInfo(BarItemLink link) : base(link)
        {
        }
    }
}
