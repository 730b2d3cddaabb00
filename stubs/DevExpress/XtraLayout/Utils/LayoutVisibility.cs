// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraLayout.Utils
{
    /// <summary>Whether a layout item shows.</summary>
    public enum LayoutVisibility
    {
        Always,
        Never
    }
}
