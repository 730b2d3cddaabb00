// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    /// <summary>The items of a bar manager; adding or removing one raises CollectionChanged.</summary>
    public class BarItems : IEnumerable<BarItem>
    {
        private readonly BarManager _manager;
        private readonly List<BarItem> _items = new List<BarItem>();

        internal BarItems(BarManager manager)
        {
            _manager = manager;
        }

        public event CollectionChangeEventHandler CollectionChanged;

        public void Add(BarItem item)
        {
            if (_items.Contains(item))
            {
                return;
            }

            _items.Add(item);
            item.Manager = _manager;
            CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
        }

        public IEnumerator<BarItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
