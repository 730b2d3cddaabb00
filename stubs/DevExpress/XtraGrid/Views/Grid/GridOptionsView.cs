// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Which parts a grid view shows.</summary>
    public class GridOptionsView : ViewBaseOptions
    {
        private bool _showGroupPanel = true;
        private bool _showIndicator = true;
        private bool _enableAppearanceEvenRow;
        private bool _enableAppearanceOddRow;
        private ShowFilterPanelMode _showFilterPanelMode;
        private bool _showAutoFilterRow;
        private bool _showFooter;
        private bool _showColumnHeaders = true;
        private bool _columnAutoWidth = true;

        public bool ShowGroupPanel { get => _showGroupPanel; set => Set(ref _showGroupPanel, value); }

        /// <summary>The narrow column at the left that marks the focused row.</summary>
        public bool ShowIndicator { get => _showIndicator; set => Set(ref _showIndicator, value); }

        public bool EnableAppearanceEvenRow { get => _enableAppearanceEvenRow; set => Set(ref _enableAppearanceEvenRow, value); }

        public bool EnableAppearanceOddRow { get => _enableAppearanceOddRow; set => Set(ref _enableAppearanceOddRow, value); }

        public ShowFilterPanelMode ShowFilterPanelMode { get => _showFilterPanelMode; set => Set(ref _showFilterPanelMode, value); }

        public bool ShowAutoFilterRow { get => _showAutoFilterRow; set => Set(ref _showAutoFilterRow, value); }

        /// <summary>The footer under the rows with the columns' summaries.</summary>
        public bool ShowFooter { get => _showFooter; set => Set(ref _showFooter, value); }

        public bool ShowColumnHeaders { get => _showColumnHeaders; set => Set(ref _showColumnHeaders, value); }

        /// <summary>The columns share the view's width in proportion to their widths.</summary>
        public bool ColumnAutoWidth { get => _columnAutoWidth; set => Set(ref _columnAutoWidth, value); }
    }
}
