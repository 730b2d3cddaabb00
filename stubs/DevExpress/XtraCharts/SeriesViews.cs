// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>How a series is drawn: the view type picks one of the views below.</summary>
    public abstract class SeriesViewBase
    {
    }

    /// <summary>Bars side by side with those of the other bar series, one slot per argument.</summary>
    public class SideBySideBarSeriesView : SeriesViewBase
    {
    }

    /// <summary>A line through the points, with a marker on each unless MarkerVisibility is False.</summary>
    public class LineSeriesView : SeriesViewBase
    {
        public DefaultBoolean MarkerVisibility { get; set; }
    }

    /// <summary>A pie with one slice per point, sized by its share of the positive values.</summary>
    public class PieSeriesView : SeriesViewBase
    {
    }
}
