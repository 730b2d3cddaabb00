// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>The views of a grid control; adding a view hands it to the grid.</summary>
    public class ViewRepositoryCollection : Collection<BaseView>
    {
        private readonly GridControl _grid;

        internal ViewRepositoryCollection(GridControl grid)
        {
            _grid = grid;
        }

        public void AddRange(BaseView[] views)
        {
            foreach (var view in views)
            {
                Add(view);
            }
        }

        protected override void InsertItem(int index, BaseView item)
        {
            if (item == null || Contains(item))
            {
                return;
            }

            base.InsertItem(index, item);
            item.GridControl = _grid;
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (item.GridControl == _grid)
            {
                item.GridControl = null;
            }
        }
    }
}
