// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A panel whose controls a popup container editor shows as its popup. It stays hidden where
    /// it is placed; the editor moves it into its popup when the popup opens.
    /// </summary>
    public class PopupContainerControl : PanelControl
    {
        public PopupContainerControl()
        {
            Visible = false;
        }
    }
}
