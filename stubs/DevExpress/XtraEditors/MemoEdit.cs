// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A multi-line text editor with a vertical scroll bar; Enter starts a new line.</summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Size = new System.Drawing.Size(200, 80);
        }

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        internal override bool IsMultiline => true;

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemMemoEdit();
        }
    }
}
