// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Base
{
    public class ColumnViewOptionsBehavior : ViewBaseOptions
    {
        private bool _editable = true;
        private bool _readOnly;
        private bool _focusLeaveOnTab;
        private bool _autoPopulateColumns = true;

        /// <summary>Cells can be edited in place (where their column allows it).</summary>
        public bool Editable { get => _editable; set => Set(ref _editable, value); }

        public bool ReadOnly { get => _readOnly; set => Set(ref _readOnly, value); }

        /// <summary>Tab in the last cell (Shift+Tab in the first) moves the focus out of the grid.</summary>
        public bool FocusLeaveOnTab { get => _focusLeaveOnTab; set => Set(ref _focusLeaveOnTab, value); }

        /// <summary>A view without columns makes one for each field of its data source.</summary>
        public bool AutoPopulateColumns { get => _autoPopulateColumns; set => Set(ref _autoPopulateColumns, value); }
    }
}
