// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A look-up editor whose popup has a find box over its grid list.</summary>
    public class SearchLookUpEdit : GridLookUpEdit
    {
        public new RepositoryItemSearchLookUpEdit Properties => (RepositoryItemSearchLookUpEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemSearchLookUpEdit();
        }

        protected override PopupBaseForm CreatePopupForm()
        {
            return new PopupSearchLookUpEditForm(this);
        }
    }
}
