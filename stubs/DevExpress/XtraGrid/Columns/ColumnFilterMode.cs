// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Columns
{
    /// <summary>Whether a column filters on its values or on the text it shows for them.</summary>
    public enum ColumnFilterMode
    {
        Value,
        DisplayText
    }
}
