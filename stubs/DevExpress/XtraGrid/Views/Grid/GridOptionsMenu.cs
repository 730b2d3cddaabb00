// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>The menus a right click on the view shows, and their optional items.</summary>
    public class GridOptionsMenu : ViewBaseOptions
    {
        private bool _enableColumnMenu = true;
        private bool _showAutoFilterRowItem = true;
        private bool _showConditionalFormattingItem = true;

        public bool EnableColumnMenu { get => _enableColumnMenu; set => Set(ref _enableColumnMenu, value); }

        public bool ShowAutoFilterRowItem { get => _showAutoFilterRowItem; set => Set(ref _showAutoFilterRowItem, value); }

        public bool ShowConditionalFormattingItem { get => _showConditionalFormattingItem; set => Set(ref _showConditionalFormattingItem, value); }
    }
}
