// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// The columns the rows are sorted by, in order; the first GroupCount of them also group
    /// the rows. Changing it sorts (and groups) the rows again.
    /// </summary>
    public class GridColumnSortInfoCollection : IEnumerable<GridColumnSortInfo>
    {
        private readonly ColumnView _view;
        private readonly List<GridColumnSortInfo> _items = new List<GridColumnSortInfo>();

        internal GridColumnSortInfoCollection(ColumnView view)
        {
            _view = view;
        }

        public int GroupCount { get; private set; }

        /// <summary>Replaces the sorting: the first groupCount entries group the rows.</summary>
        public void ClearAndAddRange(GridColumnSortInfo[] sortInfos, int groupCount)
        {
            Replace(sortInfos.Where(s => s.Column != null && s.Column.View == _view).GroupBy(s => s.Column).Select(g => g.First()).ToList(), groupCount);
        }

        public void Clear()
        {
            Replace(new List<GridColumnSortInfo>(), 0);
        }

        public void Remove(GridColumn column)
        {
            var index = _items.FindIndex(s => s.Column == column);
            if (index < 0)
            {
                return;
            }

            var items = _items.ToList();
            items.RemoveAt(index);
            Replace(items, index < GroupCount ? GroupCount - 1 : GroupCount);
        }

        public IEnumerator<GridColumnSortInfo> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal IEnumerable<GridColumn> GroupColumns => _items.Take(GroupCount).Select(s => s.Column);

        /// <summary>Puts a column at a group level (or takes it out of the grouping with a negative level).</summary>
        internal void SetGroupIndex(GridColumn column, int groupIndex)
        {
            var groups = GroupColumns.Where(c => c != column).ToList();
            var sorts = _items.Skip(GroupCount).Where(s => s.Column != column).ToList();
            if (groupIndex >= 0)
            {
                groups.Insert(System.Math.Min(groupIndex, groups.Count), column);
            }
            else if (column.SortOrder != ColumnSortOrder.None)
            {
                sorts.Insert(0, new GridColumnSortInfo(column, column.SortOrder));
            }

            var items = groups.Select(c => new GridColumnSortInfo(c, c.SortOrder == ColumnSortOrder.None ? ColumnSortOrder.Ascending : c.SortOrder)).ToList();
            items.AddRange(sorts);
            Replace(items, groups.Count);
        }

        /// <summary>Sorts by one column (added after the others, or alone when single), or stops sorting by it.</summary>
        internal void SetSortOrder(GridColumn column, ColumnSortOrder order, bool keepOthers)
        {
            var index = _items.FindIndex(s => s.Column == column);
            var items = _items.ToList();
            var groupCount = GroupCount;
            if (index >= 0 && index < GroupCount)
            {
                items[index] = new GridColumnSortInfo(column, order == ColumnSortOrder.None ? ColumnSortOrder.Ascending : order);
                Replace(items, groupCount);
                return;
            }

            if (index >= 0)
            {
                items.RemoveAt(index);
            }

            if (!keepOthers)
            {
                items = items.Take(groupCount).ToList();
            }

            if (order != ColumnSortOrder.None)
            {
                items.Add(new GridColumnSortInfo(column, order));
            }

            Replace(items, groupCount);
        }

        private void Replace(List<GridColumnSortInfo> items, int groupCount)
        {
            var before = _items.Select(s => s.Column).ToList();
            _items.Clear();
            _items.AddRange(items);
            GroupCount = System.Math.Max(0, System.Math.Min(groupCount, items.Count));
            _view.OnSortInfoChanged(before);
        }
    }
}
