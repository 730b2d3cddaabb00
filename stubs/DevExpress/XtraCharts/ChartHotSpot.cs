// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraCharts
{
    /// <summary>Where a point was drawn, for hot-tracking.</summary>
    internal sealed class ChartHotSpot
    {
        public ChartHotSpot(Series series, SeriesPoint point, GraphicsPath path)
        {
            Series = series;
            Point = point;
            Path = path;
        }

        public Series Series { get; }

        public SeriesPoint Point { get; }

        public GraphicsPath Path { get; }

        public static void DisposeAll(IEnumerable<ChartHotSpot> spots)
        {
            foreach (var spot in spots)
            {
                spot.Path.Dispose();
            }
        }
    }
}
