// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;

namespace DevExpress.XtraCharts
{
    /// <summary>The titles of a chart, drawn one under the other.</summary>
    public class ChartTitleCollection : Collection<ChartTitle>
    {
        private readonly ChartControl _owner;

        internal ChartTitleCollection(ChartControl owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, ChartTitle item)
        {
            base.InsertItem(index, item);
            item.Owner = _owner;
            _owner.Invalidate();
        }
    }
}
