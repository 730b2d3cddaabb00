// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Data;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A total in the view's footer under a column: the count of the rows, or the sum, least,
    /// greatest or mean of a field, written through DisplayFormat ("{0} Items").
    /// </summary>
    public class GridColumnSummaryItem
    {
        public SummaryItemType SummaryType { get; set; } = SummaryItemType.None;

        /// <summary>The field summed; empty means the column's own.</summary>
        public string FieldName { get; set; } = string.Empty;

        public string DisplayFormat { get; set; } = string.Empty;
    }
}
