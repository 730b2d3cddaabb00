// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a check editor.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private bool _autoWidth;

        public override string EditorTypeName => "CheckEdit";

        /// <summary>The editor takes the width its caption needs.</summary>
        public bool AutoWidth { get => _autoWidth; set => Set(ref _autoWidth, value, nameof(AutoWidth)); }

        public override BaseEditViewInfo CreateViewInfo()
        {
            return new CheckEditViewInfo(this);
        }

        public override BaseEditPainter CreatePainter()
        {
            return new CheckEditPainter();
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemCheckEdit source)
            {
                AutoWidth = source.AutoWidth;
            }
        }
    }
}
