/*
 * Contract for table layout settings: active and nested flags, column and row counts and sizes,
 * gutter widths, top and bottom margins, overflow, and a read-only line spacing.
 */
using System.Dynamic;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    public interface ITableLayout
    {
        bool Active { get; set; }
        bool Nested { get; set; }
        int Columns { get; set; }
        int ColumnWidth { get; set; }
        int Rows { get; set; }
        int RowHeight { get; set; }
        int GutterWidth { get; set; }
        int OuterGutterWidth { get; set; }
        int MarginTop { get; set; }
        int MarginBottom { get; set; }
        int LineSpacing { get; }
        bool Overflow { get; set; }
    }
}
