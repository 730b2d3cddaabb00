// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>What the user may change in a grid view with the mouse and the column menu.</summary>
    public class GridOptionsCustomization : ViewBaseOptions
    {
        private bool _allowFilter = true;
        private bool _allowGroup = true;
        private bool _allowSort = true;
        private bool _allowColumnMoving = true;
        private bool _allowQuickHideColumns = true;

        public bool AllowFilter { get => _allowFilter; set => Set(ref _allowFilter, value); }

        public bool AllowGroup { get => _allowGroup; set => Set(ref _allowGroup, value); }

        public bool AllowSort { get => _allowSort; set => Set(ref _allowSort, value); }

        public bool AllowColumnMoving { get => _allowColumnMoving; set => Set(ref _allowColumnMoving, value); }

        /// <summary>A column dragged off the headers is hidden.</summary>
        public bool AllowQuickHideColumns { get => _allowQuickHideColumns; set => Set(ref _allowQuickHideColumns, value); }
    }
}
