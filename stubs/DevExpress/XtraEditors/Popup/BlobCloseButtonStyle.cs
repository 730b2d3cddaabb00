// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The close button a popup shows in its corner: none, or a cross.</summary>
    public enum BlobCloseButtonStyle
    {
        None,
        Caption
    }
}
