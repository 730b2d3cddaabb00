// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    /// <summary>
    /// Shows the popup menus of the editors that use it. An editor hands its standard menu to its
    /// manager on a right click.
    /// </summary>
    public interface IDXMenuManager
    {
        void ShowPopupMenu(DXPopupMenu menu, Control control, Point pos);

        void DisposeManager();

        IDXMenuManager Clone(Form newForm);
    }
}
