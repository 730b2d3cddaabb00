using System.ComponentModel;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    /// <summary>
    /// Extends controls with the TableCell that places them in their container's table.
    /// </summary>
    [ProvideProperty("TableCell", typeof(Control))]
    public class TableCellProvider : BaseProviderComponent, ITableCellProvider
    {
        private readonly ExtenderProviderStore<ITableCell> _store = new ExtenderProviderStore<ITableCell>(control => new TableCell());

        public override bool CanExtend(object extendee)
        {
            return extendee is Control;
        }

        /// <summary>
        /// The designer edits the returned cell in place, so an unknown control gets a default one.
        /// </summary>
        public ITableCell GetTableCell(Control control)
        {
            return _store.Get(control, cell => cell);
        }

        public void SetTableCell(Control control, ITableCell cell)
        {
            Set(control, cell);
        }

        /// <summary>
        /// Null for a control that has no cell.
        /// </summary>
        public ITableCell Get(Control control)
        {
            return _store.Get(control);
        }

        public void Set(Control control, ITableCell location)
        {
            _store.Set(control, location);
        }

        public void Remove(Control control)
        {
            _store.Remove(control);
        }
    }
}
