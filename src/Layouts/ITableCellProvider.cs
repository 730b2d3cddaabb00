/*
 * Contract to get, set and remove the table cell linked to a control.
 */
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    public interface ITableCellProvider
    {
        ITableCell Get(Control control);
        void Set(Control control, ITableCell location);
        void Remove(Control control);
    }
}
