// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Whether a click in a popup editor's text opens its popup.</summary>
    public enum ShowDropDown
    {
        Never
    }
}
