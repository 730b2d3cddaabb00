// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a popup container editor: the container it shows as its popup.</summary>
    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public override string EditorTypeName => "PopupContainerEdit";

        public PopupContainerControl PopupControl { get; set; }
    }
}
