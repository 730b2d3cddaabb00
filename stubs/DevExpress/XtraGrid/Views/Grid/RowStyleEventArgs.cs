// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Lets a handler change the look of a whole row before it is drawn.</summary>
    public class RowStyleEventArgs : EventArgs
    {
        internal RowStyleEventArgs(int rowHandle, GridRowCellState state, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            State = state;
            Appearance = appearance;
        }

        public int RowHandle { get; }

        public GridRowCellState State { get; }

        public AppearanceObject Appearance { get; }
    }
}
