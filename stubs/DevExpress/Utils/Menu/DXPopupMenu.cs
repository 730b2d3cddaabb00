// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Utils.Menu
{
    /// <summary>The root of a popup menu; an invisible menu is not shown.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        /// <summary>Raised when the shown menu has closed, after the Click of the item chosen.</summary>
        public event System.EventHandler CloseUp;

        internal void RaiseCloseUp()
        {
            CloseUp?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
