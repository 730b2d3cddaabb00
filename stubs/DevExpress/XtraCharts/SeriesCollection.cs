// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The series of a chart; a change redraws it.</summary>
    public class SeriesCollection : Collection<Series>
    {
        private readonly ChartControl _owner;

        internal SeriesCollection(ChartControl owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Series item)
        {
            base.InsertItem(index, item);
            item.Owner = _owner;
            _owner.Invalidate();
        }

        protected override void SetItem(int index, Series item)
        {
            this[index].Owner = null;
            base.SetItem(index, item);
            item.Owner = _owner;
            _owner.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            _owner.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (var series in this)
            {
                series.Owner = null;
            }

            base.ClearItems();
            _owner.Invalidate();
        }
    }
}
