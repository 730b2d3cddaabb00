/*
 * Builds a tab of three charts from fixed sales figures. MainWindow's AddChartPage puts a docked
 * SalesPage on a new tab. The page creates its charts with its own component container, which it
 * disposes when it is disposed. The Figures helper turns a name array and a matching amount array
 * into a bound series of SalesFigure rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using VALNEVIK.Huxley.UI.Controls.External;

namespace Huxley.UI.Controls.Example
{
    /// <summary>A sales figure of a month or a region; a figure below zero is refused.</summary>
    public class SalesFigure
    {
        private decimal _amount;

        public SalesFigure(string name, decimal amount)
        {
            Name = name;
            Amount = amount;
        }

        public string Name { get; }

        public decimal Amount
        {
            get => _amount;
            // Zero is accepted. Any negative amount throws, whether it comes through the
            // constructor or a later set, so a SalesFigure never holds a figure below zero.
            set => _amount = value >= 0 ? value : throw new ArgumentOutOfRangeException(nameof(Amount), "Sales can't be below zero.");
        }
    }

    public partial class MainWindow
    {
        /// <summary>Adds the sales charts.</summary>
        private void AddChartPage(ExtXtraTabControl tabs)
        {
            tabs.TabPages.Add("Sales").Controls.Add(new SalesPage { Dock = DockStyle.Fill });
        }
    }

    /// <summary>
    /// The year's sales by month as bars, their share by region as a pie, and the refunds, of which
    /// there are none yet. Each chart's menu saves it as an image or copies it.
    /// </summary>
    public class SalesPage : UserControl
    {
        private readonly Container _components = new Container();

        public SalesPage()
        {
            // The months chart docks left at 560 pixels wide, and its series gets six bars, one
            // per month from July to December.
            var months = new ExtChart(_components) { Dock = DockStyle.Left, Width = 560, Title = "Sales 2026/27", TitleVisible = true, ShowLegend = true };
            months.Series = new SeriesInfoList { Figures("Sales", ViewType.Bar, new[] { "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" }, 4200, 5100, 3900, 6100, 7400, 9800) };
            // The handler builds each point's tooltip from the series and the point's argument, so
            // hovering the July bar gives "Sales in Jul: {0}", with the placeholder left in the
            // text.
            months.SetCustomToolTipHandle((series, point) => series + " in " + point.Argument + ": {0}");

            var regions = new ExtChart(_components) { Dock = DockStyle.Fill, Title = "Share by region", TitleVisible = true, ShowLegend = true, EnableSeriesLabel = true, RequiredSerialArgumentOnHotTracked = true };
            regions.Series = new SeriesInfoList { Figures("Regions", ViewType.Pie, new[] { "North", "South", "West" }, 12500, 9800, 14200) };

            var refunds = new ExtChart(_components) { Dock = DockStyle.Bottom, Height = 120, Title = "Refunds", TitleVisible = true };
            // An empty name array gives an empty data source, so the refunds chart has a series
            // but no points.
            refunds.Series = new SeriesInfoList { Figures("Refunds", ViewType.Bar, new string[0]) };
            // Docking runs from the last control in the collection back to the first. The refunds
            // chart takes the bottom, the months chart the left, and the pie, added first, fills
            // what remains.
            Controls.AddRange(new Control[] { regions, months, refunds });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _components.Dispose();
            }

            base.Dispose(disposing);
        }

        private static SeriesInfo Figures(string name, ViewType viewType, string[] names, params decimal[] amounts)
        {
            // Each name is paired with the amount at its own index, for example "Aug" with 5100.
            // The names set the number of rows, and a negative amount throws from SalesFigure.
            var info = new SeriesInfo
            {
                Name = name,
                DataSource = names.Select((n, i) => new SalesFigure(n, amounts[i])).ToList(),
                ArgumentDataMember = nameof(SalesFigure.Name),
                ValueDataMember = nameof(SalesFigure.Amount),
                ViewType = viewType
            };
            // The same six colours are given to every series, whatever its number of points.
            info.SetColor(new List<Color> { Color.SteelBlue, Color.SeaGreen, Color.Goldenrod, Color.IndianRed, Color.MediumPurple, Color.Teal });
            return info;
        }
    }
}
