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

        /// <summary>The text shown when there is no image.</summary>
        public string NullText { get; set; } = string.Empty;

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemPictureEdit source)
            {
                ContextMenu = source.ContextMenu;
                NullText = source.NullText;
            }
        }

        /// <summary>A picture shows no text; without one it shows NullText.</summary>
        internal override string GetDisplayText(object value)
        {
            return value == null ? NullText : value is System.Drawing.Image ? string.Empty : base.GetDisplayText(value);
        }
    }
}
