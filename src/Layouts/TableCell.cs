/*
 * Position and span of a control in a TableLayout grid, shown in the designer as an expandable
 * property. ModernLayoutEngine substitutes a default instance when none is provided, and it
 * doubles indices to skip the gutter columns, so ColumnIndex 2 with ColumnSpan 3 in a non-nested
 * table becomes layout column 5 with span 5.
 */
using System.ComponentModel;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TableCell : ITableCell
    {
        public TableCell() { }

        [Browsable(true)]
        [Category("TableCell")]
        public int RowIndex { get; set; }

        [Browsable(true)]
        [Category("TableCell")]
        public int ColumnIndex { get; set; }

        [Browsable(true)]
        [Category("TableCell")]
        public int RowSpan { get; set; } = 1;

        [Browsable(true)]
        [Category("TableCell")]
        public int ColumnSpan { get; set; } = 1;

        [Browsable(true)]
        [Category("TableCell")]
        public ContentAlignment Alignment { get; set; } = ContentAlignment.TopLeft;
    }
}
