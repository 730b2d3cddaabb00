// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>The hints shown while the mouse rests on the view.</summary>
    public class GridOptionsHint : ViewBaseOptions
    {
        private bool _showColumnHeaderHints = true;

        /// <summary>A header whose caption does not fit shows the whole caption as a hint.</summary>
        public bool ShowColumnHeaderHints { get => _showColumnHeaderHints; set => Set(ref _showColumnHeaderHints, value); }
    }
}
