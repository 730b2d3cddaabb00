// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>The find panel: whether it always shows, its buttons, and the columns it searches.</summary>
    public class ColumnViewOptionsFind : ViewBaseOptions
    {
        private bool _alwaysVisible;
        private string _findFilterColumns = "*";
        private bool _showClearButton = true;
        private bool _showFindButton = true;
        private bool _showCloseButton = true;
        private int _findDelay = 1000;

        public bool AlwaysVisible { get => _alwaysVisible; set => Set(ref _alwaysVisible, value); }

        /// <summary>The fields searched, separated by ";"; "*" searches every shown column.</summary>
        public string FindFilterColumns { get => _findFilterColumns; set => Set(ref _findFilterColumns, value ?? "*"); }

        public bool ShowClearButton { get => _showClearButton; set => Set(ref _showClearButton, value); }

        public bool ShowFindButton { get => _showFindButton; set => Set(ref _showFindButton, value); }

        public bool ShowCloseButton { get => _showCloseButton; set => Set(ref _showCloseButton, value); }

        /// <summary>Milliseconds after the last key before the typed text filters the rows.</summary>
        public int FindDelay { get => _findDelay; set => Set(ref _findDelay, value); }
    }
}
