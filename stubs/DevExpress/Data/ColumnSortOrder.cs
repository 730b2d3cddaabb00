// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}
