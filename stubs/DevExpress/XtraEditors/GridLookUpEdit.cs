// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A look-up editor whose popup lists its DataSource in a grid view; picking a row makes the
    /// row's ValueMember field the editor's value, shown by its DisplayMember field.
    /// </summary>
    public class GridLookUpEdit : PopupBaseEdit
    {
        public new RepositoryItemGridLookUpEdit Properties => (RepositoryItemGridLookUpEdit)base.Properties;

        /// <summary>The editor or its popup has the focus.</summary>
        public bool EditorContainsFocus => ContainsFocus || (PopupForm != null && PopupForm.Visible && PopupForm.ContainsFocus);

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemGridLookUpEdit();
        }

        protected override PopupBaseForm CreatePopupForm()
        {
            return new PopupGridLookUpEditForm(this);
        }

        /// <summary>Takes the row the popup picked.</summary>
        internal void PickRow(object row)
        {
            EditValue = RepositoryItemGridLookUpEdit.ReadField(row, Properties.ValueMember);
            ClosePopup();
            Focus();
        }
    }
}
