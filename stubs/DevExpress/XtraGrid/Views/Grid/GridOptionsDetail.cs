// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Whether rows open detail views; this grid shows none.</summary>
    public class GridOptionsDetail : ViewBaseOptions
    {
        private bool _enableMasterViewMode = true;

        public bool EnableMasterViewMode { get => _enableMasterViewMode; set => Set(ref _enableMasterViewMode, value); }
    }
}
