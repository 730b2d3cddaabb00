// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraLayout
{
    /// <summary>
    /// The cell of an item in a table-mode group: first column and row, and how many each spans.
    /// </summary>
    public class OptionsTableLayoutItem
    {
        public int ColumnIndex { get; set; }

        public int RowIndex { get; set; }

        public int ColumnSpan { get; set; } = 1;

        public int RowSpan { get; set; } = 1;
    }
}
