// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraLayout
{
    /// <summary>
    /// How a group arranges its items: one under another by default, or in the cells of its table.
    /// </summary>
    public enum LayoutMode
    {
        Default,
        Table
    }
}
