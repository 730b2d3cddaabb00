// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>What the view is doing: nothing in particular, or editing a cell.</summary>
    public enum GridState
    {
        Normal,
        Editing
    }
}
