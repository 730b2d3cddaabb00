// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>How a column's auto-filter value matches, as read back from its filter.</summary>
    public enum ColumnAutoFilterCondition
    {
        Default,
        BeginsWith,
        Contains,
        Equals,
        Like
    }
}
