/*
 * Contract to get, set and remove the table layout linked to a control.
 */
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    public interface ITableLayoutProvider
    {
        ITableLayout Get(Control control);
        void Set(Control control, ITableLayout layout);
        void Remove(Control control);
    }
}
