// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>A search look-up editor's value and place, for drawing it without a control.</summary>
    public class SearchLookUpEditBaseViewInfo : BaseEditViewInfo
    {
        public SearchLookUpEditBaseViewInfo(RepositoryItem item)
            : base(item)
        {
        }
    }
}
