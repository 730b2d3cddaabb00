/*
 * Estimates the grid control height needed to show every row. It takes the current height, adds
 * the heights of rows that are not fully visible, and subtracts the blank area below the last row.
 */
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	internal class GridViewMinHeightCalculator : IGridViewMinHeightCalculator
	{
		public int ComputeMinHeight(GridView gridView)
		{
			return gridView.GridControl.Height + GetInvisibleRowsHeight(gridView) - GetEmptyRowsHeight(gridView);
		}

		private int GetInvisibleRowsHeight(GridView view)
		{
			var height = 0;
			// The loop runs over visible indexes, so each index is mapped to a row handle before
			// its visibility is checked.
			for (var rowIndex = 0; rowIndex < view.RowCount; rowIndex++)
			{
				var rowHandle = view.GetVisibleRowHandle(rowIndex);
				if (view.IsRowVisible(rowHandle) != RowVisibleState.Visible)
				{
					height += GetRowHeight(view, rowHandle);
				}
			}
			return height;
		}

		private int GetRowHeight(GridView view, int rowHandle)
		{
			// Each row is measured with a new Graphics that is disposed straight after the
			// measurement.
			using (var graphics = view.GridControl.CreateGraphics())
				return ((GridViewInfo)view.GetViewInfo()).CalcRowHeight(graphics, rowHandle, view.GetVisibleIndex(rowHandle), 0);
		}

		private int GetEmptyRowsHeight(GridView view)
		{
			return ((GridViewInfo)view.GetViewInfo()).ViewRects.EmptyRows.Height;
		}
	}
}
