// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The data members a series reads its point values from; a change rereads the points.</summary>
    public class ValueDataMemberCollection : Collection<string>
    {
        private readonly Action _changed;

        internal ValueDataMemberCollection(Action changed)
        {
            _changed = changed;
        }

        protected override void InsertItem(int index, string item)
        {
            base.InsertItem(index, item);
            _changed();
        }

        protected override void SetItem(int index, string item)
        {
            base.SetItem(index, item);
            _changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _changed();
        }
    }
}
