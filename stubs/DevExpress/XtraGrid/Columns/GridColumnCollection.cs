// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// The columns of a view. Adding a column ties it to the view; removing (or disposing) one
    /// takes it out of the view's shown, sorted and grouped columns.
    /// </summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        public GridColumnCollection(ColumnView view)
        {
            View = view;
        }

        public ColumnView View { get; }

        public GridColumn ColumnByFieldName(string fieldName)
        {
            return this.FirstOrDefault(c => c.FieldName == fieldName);
        }

        public GridColumn ColumnByName(string name)
        {
            return this.FirstOrDefault(c => c.Name == name);
        }

        /// <summary>Makes the columns this collection adds by itself (the view's own columns for its fields).</summary>
        protected virtual GridColumn CreateColumn()
        {
            return new GridColumn();
        }

        internal GridColumn CreateColumnCore() => CreateColumn();

        protected override void InsertItem(int index, GridColumn item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (Contains(item))
            {
                return;
            }

            item.View?.Columns.Remove(item);
            base.InsertItem(index, item);
            item.View = View;
            View.OnColumnAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            View.OnColumnRemoved(item);
            item.View = null;
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }

        protected override void SetItem(int index, GridColumn item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }
    }
}
