// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Which menu a right click asks for: the column header's, the group panel's, a row's, the footer's, or the view's own.</summary>
    public enum GridMenuType
    {
        User,
        Column,
        Group,
        Row,
        Summary
    }
}
