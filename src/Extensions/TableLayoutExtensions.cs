/*
 * Converts a cell's position in an ITableLayout into pixel coordinates. X is the column index
 * times column width plus gutter width, plus a leading offset. Y is the row index times row
 * height, plus half the line spacing and the top margin.
 */
using System;
using DevExpress.XtraLayout;
using VALNEVIK.Huxley.UI.Controls.Layouts;

namespace VALNEVIK.Huxley.UI.Controls.Extensions
{
    public static class TableLayoutExtensions
    {
        public static int GetGutterWidth(this ITableLayout table, ITableCell location)
        {
            // A cell starting at column 0 and spanning every column uses the outer gutter; any
            // other cell uses the smaller of the two gutters.
            if (location.ColumnIndex == 0 && table.Columns == location.ColumnSpan)
            {
                return table.OuterGutterWidth;
            }
            return table.GetMinGutterWidth();
        }

        public static int CalculateX(this ITableLayout table, ITableCell location, int? offset = null)
        {
            if (!table.Nested || table.Overflow)
            {
                // Nested tables that do not overflow get no automatic offset, so it is zero unless
                // passed. Example: index 2, width 60, gutter 20, offset 10 gives 170.
                offset = offset ?? table.GetGutterWidth(location);
            }
            return location.ColumnIndex*table.ColumnWidth + location.ColumnIndex*table.GutterWidth + offset.GetValueOrDefault();
        }

        public static int CalculateY(this ITableLayout table, ITableCell location)
        {
            return location.RowIndex*table.RowHeight + table.LineSpacing/2 + table.MarginTop;
        }

        private static int GetMinGutterWidth(this ITableLayout parentTable)
        {
            return Math.Min(parentTable.GutterWidth, parentTable.OuterGutterWidth);
        }
    }
}
