// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors
{
    /// <summary>How a popup was closed: Normal takes the popup's value, Cancel leaves the editor's value as it was.</summary>
    public enum PopupCloseMode
    {
        Normal,
        Cancel
    }
}
