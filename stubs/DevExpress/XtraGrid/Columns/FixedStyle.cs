// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Columns
{
    /// <summary>Whether a column stays at an edge while the others scroll sideways.</summary>
    public enum FixedStyle
    {
        None,
        Left,
        Right
    }
}
