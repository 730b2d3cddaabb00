// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid
{
    /// <summary>A view's group summaries; the view lays itself out again when they change.</summary>
    public class GridGroupSummaryItemCollection : Collection<GridGroupSummaryItem>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, GridGroupSummaryItem item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
