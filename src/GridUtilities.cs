/*
 * Drives a real mouse click onto a cell of a grid control. ProcessClickInfo resolves the column
 * through FindColumn, scrolls the row and column into view, asks GetClickPosition for a point in
 * grid-control coordinates, converts it to screen coordinates, moves the system cursor there and
 * sends the mouse events. Point.Empty serves as the "no cell" result through GetCellInfo,
 * GetCellMidPoint, GetCellTopLeft and GetClickPosition. A null grid, a main view that is not an
 * ExtGridView, an unmatched column or an empty point ends the call without clicking.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Controls
{
    public static class GridUtilities
    {
        public static void ProcessClickInfo(
            ExtGridControl gridControl,
            int rowHandle,
            object columnInfo,
            bool rightClick = false,
            bool doubleClick = false,
            Point? clickPoint = null)
        {
            if (gridControl == null)
            {
                return;
            }

            var gridView = gridControl.MainView as ExtGridView;
            if (gridView == null)
            {
                return;
            }

            var column = FindColumn(gridView, columnInfo);
            if (column == null)
            {
                return;
            }

            // Cell bounds come from the view's current layout, so the cell is brought on screen
            // first; otherwise the lookup below may find no cell and nothing is clicked.
            gridView.MakeRowVisible(rowHandle);
            gridView.MakeColumnVisible(column);

            var point = GetClickPosition(gridView, rowHandle, column, clickPoint);
            if (point.Equals(Point.Empty))
            {
                return;
            }

            var screenPoint = gridControl.PointToScreen(point);
            MouseOperations.SetCursorPosition(screenPoint.X, screenPoint.Y);

            // Each flag set carries both the press and the release, so one MouseEvent call is a
            // complete click, and doubleClick simply sends the same set a second time.
            var clickType = rightClick
                ? MouseOperations.MouseEventFlags.Absolute | MouseOperations.MouseEventFlags.RightDown | MouseOperations.MouseEventFlags.RightUp
                : MouseOperations.MouseEventFlags.Absolute | MouseOperations.MouseEventFlags.LeftDown | MouseOperations.MouseEventFlags.LeftUp;
            MouseOperations.MouseEvent(clickType);
            if (doubleClick)
            {
                MouseOperations.MouseEvent(clickType);
            }
        }

        /// <summary>
        /// A string is first matched against captions; if that fails, or columnInfo is not a
        /// string, its text is read as a visible index. For example, "2" with no column captioned
        /// "2" picks the column at visible index 2, and a boxed 3 picks index 3.
        /// </summary>
        private static GridColumn FindColumn(ExtGridView gridView, object columnInfo)
        {
            GridColumn column = null;

            var columnText = columnInfo as string;
            if (columnText != null)
            {
                column = GetColumn(gridView, columnText);
            }

            int visibleIndex;
            if (column == null && int.TryParse(columnInfo.ToString(), out visibleIndex))
            {
                column = GetColumn(gridView, visibleIndex);
            }
            return column;
        }

        /// <summary>
        /// clickPoint is an offset from the cell's top-left corner: a cell at (40, 60) with
        /// clickPoint (5, 3) gives (45, 63). Without it, the cell's centre is used.
        /// </summary>
        private static Point GetClickPosition(ExtGridView gridView, int rowHandle, GridColumn column, Point? clickPoint)
        {
            Point clickPosition;
            if (clickPoint.HasValue)
            {
                var cellPoint = GetCellTopLeft(gridView, rowHandle, column);
                clickPosition = cellPoint.Equals(Point.Empty)
                    ? Point.Empty
                    : new Point(cellPoint.X + clickPoint.Value.X, cellPoint.Y + clickPoint.Value.Y);
            }
            else
            {
                clickPosition = GetCellMidPoint(gridView, rowHandle, column);
            }

            return clickPosition;
        }

        private static GridColumn GetColumn(ExtGridView gridview, int visibleIndex)
        {
            if (gridview == null)
            {
                return null;
            }

            return gridview.Columns.OfType<GridColumn>().FirstOrDefault(gridColumn => gridColumn.VisibleIndex == visibleIndex);
        }

        private static GridColumn GetColumn(ExtGridView gridView, string columnText)
        {
            if (gridView == null)
            {
                return null;
            }

            // The caption match is exact and case-sensitive; a column whose caption is blank is
            // matched by its Name instead.
            return gridView.Columns.OfType<GridColumn>()
                .FirstOrDefault(gridColumn => string.IsNullOrWhiteSpace(gridColumn.Caption) ?
                    gridColumn.Name == columnText : gridColumn.Caption == columnText);
        }

        private static Point GetCellMidPoint(ExtGridView view, int rowHandle, GridColumn column)
        {
            var cell = GetCellInfo(view, rowHandle, column);
            if (cell == null)
            {
                return Point.Empty;
            }

            // Halving uses integer division: bounds of X 40, Y 60, width 101 and height 20 give
            // (90, 70).
            return new Point(cell.Bounds.X + cell.Bounds.Width/2, cell.Bounds.Y + cell.Bounds.Height/2);
        }

        private static Point GetCellTopLeft(ExtGridView view, int rowHandle, GridColumn column)
        {
            var cell = GetCellInfo(view, rowHandle, column);
            if (cell == null)
            {
                return Point.Empty;
            }
            return new Point(cell.Bounds.X, cell.Bounds.Y);
        }

        private static GridCellInfo GetCellInfo(ExtGridView view, int rowHandle, GridColumn column)
        {
            return ((GridViewInfo)view.GetViewInfo()).GetGridCellInfo(rowHandle, column);
        }
    }
}
