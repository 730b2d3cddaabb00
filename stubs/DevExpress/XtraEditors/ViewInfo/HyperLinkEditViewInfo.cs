// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>A link's text and place, for drawing it without a control.</summary>
    public class HyperLinkEditViewInfo : BaseEditViewInfo
    {
        public HyperLinkEditViewInfo(RepositoryItem item)
            : base(item)
        {
        }
    }
}
