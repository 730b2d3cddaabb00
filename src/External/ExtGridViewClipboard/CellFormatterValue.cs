/*
 * Per-cell data handed to a formatter strategy during a clipboard copy; FormattedValue is the only
 * publicly settable property and carries the text back to the builder.
 */
namespace VALNEVIK.Huxley.UI.Controls.External.ExtGridViewClipboard
{
    public class CellFormatterValue
    {
        public bool IsColumn { get; internal set; }

        public int RowHandle { get; internal set; }

        public int CellHandle { get; internal set; }

        public string DisplayText { get; internal set; }

        public object CellValue { get; internal set; }

        public string FormattedValue { get; set; }

        public string ColumnFieldName { get; internal set; }
    }
}
