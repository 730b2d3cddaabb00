namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Asks whether a column holds money; the answer starts as the grid's own guess from the
    /// column's type.
    /// </summary>
    public class CheckForCurrencyColumnArgs
    {
        public CheckForCurrencyColumnArgs(ExtGridColumn column, bool defaultResult)
        {
            Column = column;
            ColumnIsCurrencyColumn = defaultResult;
        }

        public ExtGridColumn Column { get; }

        public bool ColumnIsCurrencyColumn { get; set; }
    }
}
