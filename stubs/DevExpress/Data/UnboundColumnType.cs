// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Data
{
    /// <summary>
    /// The type of the values of a column that is not bound to a property of the rows; such a
    /// column gets its values through the view's CustomUnboundColumnData event.
    /// </summary>
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object
    }
}
