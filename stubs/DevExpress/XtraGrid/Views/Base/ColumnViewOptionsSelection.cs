// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Base
{
    public class ColumnViewOptionsSelection : ViewBaseOptions
    {
        private bool _multiSelect;
        private bool _enableAppearanceFocusedCell = true;
        private bool _enableAppearanceFocusedRow = true;
        private bool _enableAppearanceHideSelection = true;

        /// <summary>Several rows can be selected (Ctrl+click, Shift+click, Ctrl+A).</summary>
        public bool MultiSelect { get => _multiSelect; set => Set(ref _multiSelect, value); }

        public bool EnableAppearanceFocusedCell { get => _enableAppearanceFocusedCell; set => Set(ref _enableAppearanceFocusedCell, value); }

        public bool EnableAppearanceFocusedRow { get => _enableAppearanceFocusedRow; set => Set(ref _enableAppearanceFocusedRow, value); }

        /// <summary>The selection is drawn plainly while the grid does not have the focus.</summary>
        public bool EnableAppearanceHideSelection { get => _enableAppearanceHideSelection; set => Set(ref _enableAppearanceHideSelection, value); }
    }
}
