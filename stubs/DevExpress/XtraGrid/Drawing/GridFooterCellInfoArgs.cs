// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Drawing
{
    /// <summary>What describes a footer cell: where it is, its text and the column header it sits under.</summary>
    public class GridFooterCellInfoArgs : ObjectInfoArgs
    {
        internal GridFooterCellInfoArgs(GridColumnInfoArgs columnInfo)
        {
            ColumnInfo = columnInfo;
        }

        public string DisplayText { get; set; } = string.Empty;

        public GridColumnInfoArgs ColumnInfo { get; }

        public object Value { get; set; }
    }
}
