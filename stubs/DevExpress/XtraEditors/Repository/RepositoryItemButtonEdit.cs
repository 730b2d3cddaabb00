// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a text editor with buttons at its right end.</summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit()
        {
            Buttons.CollectionChanged += (s, e) => OnPropertiesChanged(nameof(Buttons));
        }

        public override string EditorTypeName => "ButtonEdit";

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }
}
