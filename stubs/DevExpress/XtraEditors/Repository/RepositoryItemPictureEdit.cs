// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a picture editor: the menu a right click shows.</summary>
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private ContextMenu _contextMenu;

        public override string EditorTypeName => "PictureEdit";

        public ContextMenu ContextMenu { get => _contextMenu; set => Set(ref _contextMenu, value, nameof(ContextMenu)); }
    }
}
