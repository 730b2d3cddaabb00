/*
 * Returns a tooltip pattern; ExtChart substitutes the formatted point value for {0}.
 */
using DevExpress.XtraCharts;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public delegate string CustomToolTipHandle(string seriesName, SeriesPoint point);
}
