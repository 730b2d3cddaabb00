using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A chart described by its series: each made by CreateNewSeriesInfo, filled in and handed back
    /// through ChartSeries.
    /// </summary>
    public interface IChart
    {
        IEnumerable<IChartSeriesInfo> ChartSeries { get; set; }

        IChartSeriesInfo CreateNewSeriesInfo();
    }
}
