// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraCharts
{
    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

    /// <summary>
    /// A point about to be drawn: the handler may change its options (colour) and its label text,
    /// which is shown when the series' labels are visible.
    /// </summary>
    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        internal CustomDrawSeriesPointEventArgs(Series series, SeriesPoint seriesPoint, DrawOptions seriesDrawOptions, string labelText)
        {
            Series = series;
            SeriesPoint = seriesPoint;
            SeriesDrawOptions = seriesDrawOptions;
            LabelText = labelText;
        }

        public Series Series { get; }

        public SeriesPoint SeriesPoint { get; }

        public DrawOptions SeriesDrawOptions { get; }

        public string LabelText { get; set; }
    }
}
