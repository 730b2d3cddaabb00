// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Raised before the view opens a column's custom filter dialog; Handled keeps it closed.</summary>
    public class CustomFilterDialogEventArgs : EventArgs
    {
        internal CustomFilterDialogEventArgs(GridColumn column, ColumnFilterInfo filterInfo)
        {
            Column = column;
            FilterInfo = filterInfo;
        }

        public GridColumn Column { get; }

        public ColumnFilterInfo FilterInfo { get; set; }

        public bool Handled { get; set; }
    }
}
