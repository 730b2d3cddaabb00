// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>The menus of a filter editor: a group's (And, Or, add, remove), a condition's field, a condition's comparison.</summary>
    public enum FilterControlMenuType
    {
        Group,
        Column,
        Clause
    }
}
