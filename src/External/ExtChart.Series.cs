using System.Drawing;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraCharts;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class ExtChart
    {
        private const string ValnevikPaletteName = "VALNEVIKPalette";
        private static readonly Font AxisFont = new Font("Tahoma", 8.25f);
        private static readonly Font SmallAxisFont = new Font("Tahoma", 7f);

        /// <summary>
        /// Rebuilds the chart's series from Series: one per SeriesInfo, named, bound to its data
        /// source and members and drawn in its view type. The colours of the infos, in order, make
        /// up "VALNEVIKPalette", the palette the chart draws with (while no info has colours, the
        /// name stands for the palette in use). A horizontal info turns the diagram, angled labels
        /// tilt the argument labels; ShowLegend and EnableSeriesLabel show the legend and the point
        /// labels, UseVerticalLegend stacks the legend's items instead of lining them up in a row.
        /// The X axis: HideAxisXLabel hides its labels, AxisXTitle titles it, HasAxisXOnTop puts it
        /// on the far side; HideTickmarks hides the tickmarks of both axes; ShowSmallFont and
        /// ShowSmallYAxisFont draw the X and the Y axis labels in the small 7pt font (as
        /// UseSmallLegend does the legend's). With no points at all NoDataText takes the chart's place.
        /// </summary>
        private void RefreshSeries()
        {
            var colours = Series.Where(info => info.Colors != null).SelectMany(info => info.Colors).ToArray();
            chartControl.PaletteRepository[ValnevikPaletteName] = colours.Length > 0
                ? new Palette(ValnevikPaletteName, colours.Select(colour => new PaletteEntry(colour)).ToArray())
                : chartControl.PaletteRepository[chartControl.PaletteName];
            chartControl.PaletteName = ValnevikPaletteName;

            var diagram = (XYDiagram)chartControl.Diagram;
            diagram.Rotated = Series.Any(info => info.SeriesDirection == SeriesDirection.Horizontal);
            diagram.AxisX.Label.Angle = Series.Any(info => info.AngledLabels) ? 45 : 0;
            diagram.AxisX.Label.Visible = !HideAxisXLabel;
            diagram.AxisX.Label.Font = ShowSmallFont ? SmallAxisFont : AxisFont;
            diagram.AxisY.Label.Font = ShowSmallYAxisFont ? SmallAxisFont : AxisFont;
            diagram.AxisX.Tickmarks.Visible = diagram.AxisY.Tickmarks.Visible = !HideTickmarks;
            diagram.AxisX.Title.Text = AxisXTitle ?? string.Empty;
            diagram.AxisX.Title.Visibility = string.IsNullOrEmpty(AxisXTitle) ? DefaultBoolean.False : DefaultBoolean.True;
            diagram.AxisX.Alignment = HasAxisXOnTop ? AxisAlignment.Far : AxisAlignment.Near;

            chartControl.Series.Clear();
            foreach (var info in Series)
            {
                var series = new Series(info.Name, info.ViewType)
                {
                    DataSource = info.DataSource,
                    ArgumentDataMember = info.ArgumentDataMember,
                    LabelsVisibility = EnableSeriesLabel ? DefaultBoolean.True : DefaultBoolean.False
                };
                series.ValueDataMembers.Add(info.ValueDataMember);
                if (series.View is LineSeriesView line)
                {
                    line.MarkerVisibility = info.LineMarkerSizeVisible ? DefaultBoolean.True : DefaultBoolean.False;
                }

                chartControl.Series.Add(series);
            }

            chartControl.Legend.Visibility = ShowLegend ? DefaultBoolean.True : DefaultBoolean.False;
            chartControl.Legend.Direction = UseVerticalLegend ? LegendDirection.TopToBottom : LegendDirection.LeftToRight;
            var hasPoints = chartControl.Series.Any(series => series.Points.Count > 0);
            chartControl.Visible = hasPoints;
            lblNoDataText.Visible = !hasPoints;
        }
    }
}
