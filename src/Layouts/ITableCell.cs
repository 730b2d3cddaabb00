/*
 * Contract for a control's table cell: row and column index and span, plus content alignment.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    public interface ITableCell
    {
        int RowIndex { get; set; }

        int RowSpan { get; set; }

        int ColumnIndex { get; set; }

        int ColumnSpan { get; set; }

        ContentAlignment Alignment { get; set; }
    }
}
