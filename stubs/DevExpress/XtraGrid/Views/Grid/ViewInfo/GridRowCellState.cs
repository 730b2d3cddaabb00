// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>The state of a row or cell as drawn.</summary>
    [Flags]
    public enum GridRowCellState
    {
        Default = 0,
        Focused = 1,
        Selected = 2,
        FocusedCell = 4,
        GridFocused = 8,
        Even = 16,
        Odd = 32
    }
}
