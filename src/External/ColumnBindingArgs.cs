namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Asks for the property of the row a column shows; it starts as the column's field name.
    /// </summary>
    public class ColumnBindingArgs
    {
        public ColumnBindingArgs(ExtGridColumn column)
        {
            Column = column;
            BindingName = column.FieldName;
        }

        public ExtGridColumn Column { get; }

        public string BindingName { get; set; }
    }
}
