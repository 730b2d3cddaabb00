// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Utils.Menu
{
    /// <summary>The items of a menu, in display order (a CollectionBase, as callers cast it).</summary>
    public class DXMenuItemCollection : CollectionBase, IEnumerable<DXMenuItem>
    {
        public DXMenuItem this[int index] => (DXMenuItem)List[index];

        public void Add(DXMenuItem item)
        {
            List.Add(item);
        }

        public void Insert(int index, DXMenuItem item)
        {
            List.Insert(index, item);
        }

        public void Remove(DXMenuItem item)
        {
            List.Remove(item);
        }

        public new IEnumerator<DXMenuItem> GetEnumerator()
        {
            return InnerList.Cast<DXMenuItem>().GetEnumerator();
        }

        /// <summary>The first item with the caption, or null.</summary>
        public DXMenuItem this[string caption] => System.Linq.Enumerable.FirstOrDefault(this, i => i.Caption == caption);
    }
}
