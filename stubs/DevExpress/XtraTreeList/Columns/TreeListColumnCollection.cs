// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>The columns of a tree list, in the order they show.</summary>
    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> _columns = new List<TreeListColumn>();
        private readonly TreeList _owner;

        public TreeListColumnCollection(TreeList owner)
        {
            _owner = owner;
        }

        public int Count => _columns.Count;

        public void Add(TreeListColumn column)
        {
            column.TreeList = _owner;
            _columns.Add(column);
            _owner?.Invalidate();
        }

        public IEnumerator<TreeListColumn> GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
