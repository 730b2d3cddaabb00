// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>The toolbox image an editor is shown with.</summary>
    public enum EditImageIndexes
    {
        DateEdit,
        SearchEditItem
    }
}
