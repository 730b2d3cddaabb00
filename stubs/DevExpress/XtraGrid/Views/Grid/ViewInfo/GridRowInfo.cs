// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>One row as laid out: its handle, place, level, state, look and cells.</summary>
    public class GridRowInfo : ObjectInfoArgs
    {
        internal GridRowInfo(int rowHandle, int visibleIndex, int level)
        {
            RowHandle = rowHandle;
            VisibleIndex = visibleIndex;
            Level = level;
        }

        public int RowHandle { get; }

        public int VisibleIndex { get; }

        public int Level { get; }

        public GridRowCellState RowState { get; internal set; }

        public AppearanceObject Appearance { get; internal set; } = new AppearanceObject();

        public List<GridCellInfo> Cells { get; } = new List<GridCellInfo>();

        internal bool IsDataRow { get; set; }

        internal bool IsAutoFilterRow { get; set; }

        public GridCellInfo GetCell(GridColumn column) => Cells.Find(c => c.Column == column);
    }
}
