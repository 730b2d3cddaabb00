// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>When a cell shows its editor's buttons.</summary>
    public enum ShowButtonModeEnum
    {
        Default,
        ShowOnlyInEditor
    }
}
