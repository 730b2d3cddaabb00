// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Lets a handler pick the editor of one cell (for showing or for editing it).</summary>
    public class CustomRowCellEditEventArgs : EventArgs
    {
        internal CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem, object cellValue)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
            CellValue = cellValue;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public object CellValue { get; }

        public RepositoryItem RepositoryItem { get; set; }
    }
}
