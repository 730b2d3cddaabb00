// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// A list of columns the view keeps up to date (its shown or grouped columns); the caller
    /// can read it but not change it.
    /// </summary>
    public class GridColumnReadOnlyCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> _columns = new List<GridColumn>();

        internal GridColumnReadOnlyCollection()
        {
        }

        public int Count => _columns.Count;

        public GridColumn this[int index] => _columns[index];

        public bool Contains(GridColumn column) => _columns.Contains(column);

        public IEnumerator<GridColumn> GetEnumerator() => _columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal void Set(IEnumerable<GridColumn> columns)
        {
            _columns.Clear();
            _columns.AddRange(columns);
        }
    }
}
