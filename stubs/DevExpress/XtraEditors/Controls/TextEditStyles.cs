// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Whether the text of an editor with a popup can be typed.</summary>
    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor
    }
}
