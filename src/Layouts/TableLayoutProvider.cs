using System.ComponentModel;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Layouts
{
    /// <summary>
    /// Extends controls with a TableLayout. A control that has one is laid out by the
    /// ModernLayoutEngine on each of its Layout events, its children placed by their cells in
    /// CellProvider.
    /// </summary>
    [ProvideProperty("TableLayout", typeof(Control))]
    public class TableLayoutProvider : BaseProviderComponent, ITableLayoutProvider
    {
        private readonly ExtenderProviderStore<ITableLayout> _store = new ExtenderProviderStore<ITableLayout>(control => new TableLayout());

        public TableCellProvider CellProvider { get; set; }

        public override bool CanExtend(object extendee)
        {
            return extendee is Control;
        }

        /// <summary>
        /// The designer edits the returned layout in place, so an unknown control gets a default one.
        /// </summary>
        public ITableLayout GetTableLayout(Control control)
        {
            var layout = _store.Get(control, table => table);
            HookLayout(control);
            return layout;
        }

        public void SetTableLayout(Control control, ITableLayout layout)
        {
            Set(control, layout);
        }

        /// <summary>
        /// Null for a control that has no layout.
        /// </summary>
        public ITableLayout Get(Control control)
        {
            return _store.Get(control);
        }

        public void Set(Control control, ITableLayout layout)
        {
            _store.Set(control, layout);
            HookLayout(control);
        }

        public void Remove(Control control)
        {
            _store.Remove(control);
            control.Layout -= OnLayout;
        }

        /// <summary>
        /// Unhooking first keeps a control to one subscription.
        /// </summary>
        private void HookLayout(Control control)
        {
            control.Layout -= OnLayout;
            control.Layout += OnLayout;
        }

        private void OnLayout(object sender, LayoutEventArgs e)
        {
            new ModernLayoutEngine(this, CellProvider, true).Layout(sender, e);
        }
    }
}
