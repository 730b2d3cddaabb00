// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.FilterEditor
{
    /// <summary>A grid column offered to a filter editor.</summary>
    public class GridFilterColumn : FilterColumn
    {
        public GridFilterColumn(GridColumn column)
        {
            Column = column;
        }

        public GridColumn Column { get; }

        public override string FieldName => Column.FieldName;

        public override string ColumnCaption => Column.HeaderText;

        public override Type ColumnType => Column.ColumnType;
    }
}
