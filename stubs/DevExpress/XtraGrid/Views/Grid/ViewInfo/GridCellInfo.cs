// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>One cell as laid out: where it is, its row and column, its state, look and editor.</summary>
    public class GridCellInfo
    {
        internal GridCellInfo(GridRowInfo rowInfo, GridColumn column, Rectangle bounds)
        {
            RowInfo = rowInfo;
            Column = column;
            Bounds = bounds;
        }

        public GridRowInfo RowInfo { get; }

        public int RowHandle => RowInfo.RowHandle;

        public GridColumn Column { get; }

        public Rectangle Bounds { get; internal set; }

        public GridRowCellState State { get; internal set; }

        public AppearanceObject Appearance { get; internal set; } = new AppearanceObject();

        /// <summary>The editor the cell is drawn with.</summary>
        public RepositoryItem Editor { get; internal set; }

        /// <summary>The editor's view info for the cell's value.</summary>
        public BaseEditViewInfo ViewInfo { get; internal set; }

        public object CellValue { get; internal set; }

        /// <summary>A cell of a data row (not of the auto-filter row).</summary>
        public bool IsDataCell => RowInfo.IsDataRow;
    }
}
