// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a multi-line text editor.</summary>
    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public RepositoryItemMemoEdit()
        {
            AutoHeight = false;
        }

        public override string EditorTypeName => "MemoEdit";
    }
}
