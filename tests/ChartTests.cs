/*
 * Tests ExtChart by drawing its chart control to bitmaps and reading back pixels, menu items and
 * hint windows. Each test starts with a 400 by 300 chart hosted in a form under the en-AU culture,
 * and Dispose closes the form and restores the culture. Series are built either by Sales, from a
 * shared list of three months whose amounts 300, 900 and 1200 make shares of 12.5, 37.5 and 50
 * percent, or by Counts, from the same months as integers. Helpers count dark pixels in an area,
 * list colour runs along a row and hover over a bar found by its colour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>
    /// Month is the argument member and Amount the value member of every Sales series built here.
    /// </summary>
    public class MonthlySales
    {
        public string Month { get; set; }

        public decimal Amount { get; set; }
    }

    /// <summary>
    /// An IChartSeriesInfo that is not a SeriesInfo, so the chart's refusal of a foreign series
    /// info can be checked.
    /// </summary>
    public class ForeignSeriesInfo : IChartSeriesInfo
    {
        public string Name { get; set; }

        public object DataSource { get; set; }

        public string ArgumentDataMember { get; set; }

        public string ValueDataMember { get; set; }
    }

    public class ChartTests : IDisposable
    {
        /// <summary>
        /// The thread's culture before the test, which Dispose puts back.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        private readonly List<MonthlySales> _sales = new List<MonthlySales>
        {
            new MonthlySales { Month = "Jan", Amount = 300 },
            new MonthlySales { Month = "Feb", Amount = 900 },
            new MonthlySales { Month = "Mar", Amount = 1200 }
        };

        private readonly ExtChart _chart = new ExtChart { Size = new Size(400, 300) };
        private readonly Form _form;

        public ChartTests()
        {
            // en-AU fixes the currency text that the tool tip test expects, $1,200.00.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-AU");
            _form = UserInput.Host(_chart);
        }

        public void Dispose()
        {
            _form.Close();
            Thread.CurrentThread.CurrentCulture = _culture;
        }

        [Fact]
        public void Bars_take_one_palette_colour_per_point_and_the_last_one_past_its_end()
        {
            // Two colours for three bars: Jan takes red and Feb green, and Mar, past the palette's
            // end, repeats the last colour, green.
            _chart.Series = new SeriesInfoList { Sales(ViewType.Bar, Color.Red, Color.Green) };

            using (var image = Draw())
            {
                // The row 40 pixels above the bottom is taken to cross the lower part of every
                // bar.
                Assert.Equal(new[] { Color.Red, Color.Green, Color.Green }, ColoursAcross(image, image.Height - 40, Color.Red, Color.Green));
            }

            // Whole-number values draw as well.
            _chart.Series = new SeriesInfoList { Counts(ViewType.Bar) };
            Draw().Dispose();
            // Counts feeds int values through an anonymous type, and all three points are still
            // created.
            Assert.Equal(3, _chart.chartControl.Series[0].Points.Count);
        }

        [Fact]
        public void Pie_slices_take_the_palette_colours_and_show_their_share_of_the_total()
        {
            var labels = new List<string>();
            // Collects each point's label text as the chart draws it, in point order.
            _chart.chartControl.CustomDrawSeriesPoint += (s, e) => labels.Add(e.LabelText);
            _chart.EnableSeriesLabel = true;
            _chart.Series = new SeriesInfoList { Sales(ViewType.Pie, Color.Red, Color.Green, Color.Blue) };

            using (var image = Draw())
            {
                // The shares are 300, 900 and 1200 out of 2400, shown with one decimal and a space
                // before the percent sign.
                Assert.Equal(new[] { "12.5 %", "37.5 %", "50.0 %" }, labels);
                // Slices go clockwise from twelve o'clock: just above the centre the row crosses
                // the second half (Blue), the first eighth (Red), then the next three (Green).
                Assert.Equal(new[] { Color.Blue, Color.Red, Color.Green }, ColoursAcross(image, image.Height / 2 - 20, Color.Red, Color.Green, Color.Blue));
            }

            // Whole-number values share the total the same way.
            labels.Clear();
            _chart.Series = new SeriesInfoList { Counts(ViewType.Pie) };
            Draw().Dispose();
            Assert.Equal(new[] { "12.5 %", "37.5 %", "50.0 %" }, labels);
        }

        [Fact]
        public void Pie_with_nothing_to_share_hides_the_chart()
        {
            // With every amount at zero the pie has no total to divide, and the chart control
            // stays visible until it is drawn.
            _sales.ForEach(s => s.Amount = 0);
            _chart.Series = new SeriesInfoList { Sales(ViewType.Pie, Color.Red) };
            Assert.True(_chart.chartControl.Visible);

            Draw().Dispose();

            Assert.False(_chart.chartControl.Visible);
        }

        [Fact]
        public void Chart_without_points_gives_way_to_the_no_data_text()
        {
            // An empty source hides the chart control and shows the label at once, with the
            // default no-data text.
            _sales.Clear();
            _chart.Series = new SeriesInfoList { Sales(ViewType.Bar, Color.Red) };
            Assert.True(_chart.lblNoDataText.Visible);
            Assert.False(_chart.chartControl.Visible);
            Assert.Equal("No records exist.", _chart.NoDataText);

            _sales.Add(new MonthlySales { Month = "Apr", Amount = 10 });
            // Assigning Series to itself is how these tests reload points and apply changed
            // settings.
            _chart.Series = _chart.Series;
            Assert.False(_chart.lblNoDataText.Visible);
            Assert.True(_chart.chartControl.Visible);
        }

        [Fact]
        public void Title_legend_and_value_labels_show_as_the_chart_is_set()
        {
            _chart.Title = "Sales";
            // An empty axis label pattern leaves the strip from X 0 to 30 with no dark pixels.
            _chart.AxisYLabelTextPattern = string.Empty;
            _chart.Series = new SeriesInfoList { Sales(ViewType.Bar, Color.Red, Color.Green, Color.Blue) };
            using (var image = Draw())
            {
                // While TitleVisible and ShowLegend are off, the top middle band has no dark
                // pixels and row 20 shows no red legend marker.
                Assert.Equal(0, Dark(image, new Rectangle(150, 0, 100, 25)));
                Assert.Empty(ColoursAcross(image, 20, Color.Red));
                Assert.Equal(0, Dark(image, new Rectangle(0, 40, 30, 200)));
            }

            _chart.TitleVisible = true;
            _chart.ShowLegend = true;
            // {V:C0} formats the axis values as currency with no decimals.
            _chart.AxisYLabelTextPattern = "{V:C0}";
            _chart.Series = _chart.Series;
            using (var image = Draw())
            {
                Assert.NotEqual(0, Dark(image, new Rectangle(150, 0, 100, 25)));
                // With the legend on, a single red marker appears in row 45.
                Assert.Equal(new[] { Color.Red }, ColoursAcross(image, 45, Color.Red));
                Assert.NotEqual(0, Dark(image, new Rectangle(0, 40, 30, 200)));
            }
        }

        [Fact]
        public void Axis_and_legend_settings_take_effect_when_the_series_are_set()
        {
            var diagram = (XYDiagram)_chart.chartControl.Diagram;
            var above = new Rectangle(60, 0, 330, 40);
            var below = new Rectangle(60, 276, 330, 20);
            _chart.Series = new SeriesInfoList { Sales(ViewType.Bar, Color.Red) };
            using (var image = Draw())
            {
                Assert.Equal(0, Dark(image, above));
                Assert.NotEqual(0, Dark(image, below));
            }

            // These flags and the axis title are only stored until Series is set again; the legend
            // direction still reads LeftToRight until that happens.
            _chart.UseVerticalLegend = _chart.HideTickmarks = _chart.HasAxisXOnTop = _chart.ShowSmallFont = _chart.ShowSmallYAxisFont = true;
            _chart.AxisXTitle = "Month";
            Assert.Equal(LegendDirection.LeftToRight, _chart.chartControl.Legend.Direction);
            _chart.Series = _chart.Series;
            Assert.Equal(LegendDirection.TopToBottom, _chart.chartControl.Legend.Direction);
            Assert.False(diagram.AxisX.Tickmarks.Visible || diagram.AxisY.Tickmarks.Visible);
            // The small-font flags make both axis label fonts 7 points.
            Assert.Equal(new[] { 7f, 7f }, new[] { diagram.AxisX.Label.Font.Size, diagram.AxisY.Label.Font.Size });
            // The argument labels, now small, and the axis title sit above the bars.
            using (var image = Draw())
            {
                Assert.NotEqual(0, Dark(image, above));
                Assert.Equal(0, Dark(image, below));
            }

            // HideAxisXLabel and the cleared title also take effect on the next Series assignment,
            // like the flags above.
            _chart.HideAxisXLabel = true;
            _chart.AxisXTitle = null;
            _chart.Series = _chart.Series;
            // No text is left but the value labels on the left.
            using (var image = Draw())
            {
                Assert.Equal(0, Dark(image, new Rectangle(60, 0, 336, 296)));
            }
        }

        [Fact]
        public void Hovering_a_bar_shows_its_value_through_the_custom_tool_tip_handle()
        {
            _chart.Series = new SeriesInfoList { Sales(ViewType.Bar, Color.Red, Color.Green, Color.Blue) };
            // The handle returns a format string, and the chart fills {0} with the point's value,
            // here as currency with two decimals.
            _chart.SetCustomToolTipHandle((series, point) => series + " in " + point.Argument + ": {0}");

            Hover(Color.Blue);
            Assert.Equal("Sales in Mar: $1,200.00", Hint);

            // There is no bar near the top-right corner, so no hint window is visible.
            UserInput.Hover(_chart.chartControl, new Point(_chart.chartControl.Width - 5, 5));
            Assert.Null(Hint);
        }

        [Fact]
        public void Tool_tip_shows_percentages_or_units_as_the_axis_pattern_says()
        {
            _chart.Series = new SeriesInfoList { Sales(ViewType.Bar, Color.Red, Color.Green, Color.Blue) };
            // With a pattern ending in %, the hint shows the value in P2 format, and the test
            // computes the expected text the same way.
            _chart.AxisYLabelTextPattern = "{V}%";
            Hover(Color.Red);
            Assert.Equal(300m.ToString("P2"), Hint);

            _chart.AxisYLabelTextPattern = "{V}";
            // With a plain {V} pattern and the argument required, the hint shows the month, a
            // newline, and the value followed by unit(s).
            _chart.RequiredSerialArgumentOnHotTracked = true;
            Hover(Color.Green);
            Assert.Equal("Feb\n900 unit(s)", Hint);
        }

        [Fact]
        public void Save_as_offers_the_title_and_date_and_writes_the_chosen_format()
        {
            // The slash in the title becomes a space in the offered name, which ends with an
            // underscore and the date as unpadded day-month-year.
            _chart.Title = "Sales 2026/27";
            _chart.Series = new SeriesInfoList { Sales(ViewType.Bar, Color.Red) };
            var file = Path.Combine(Path.GetTempPath(), "chart-" + Guid.NewGuid() + ".png");
            var today = DateTime.Today;
            string offered = null;
            // Runs on idle ticks while the save dialog is open. It finds the dialog by a combo box
            // listing PNG, records the offered name, picks PNG, puts the target path in the name
            // box and presses Save.
            void Answer(object sender, EventArgs e)
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.OfType<ComboBox>().Any(c => c.Items.Contains("PNG")));
                // Ticks with no dialog, or after the dialog has been answered, do nothing, so the
                // answer is given once.
                if (dialog == null || offered != null)
                {
                    return;
                }

                var boxes = dialog.Controls.OfType<ComboBox>().ToList();
                offered = boxes.First(c => c.Text.StartsWith("Sales")).Text;
                boxes.Single(c => c.Items.Contains("PNG")).SelectedItem = "PNG";
                boxes.First(c => c.Text.StartsWith("Sales")).Text = file;
                dialog.Controls.OfType<Button>().First(b => b.Text.Contains("Save")).PerformClick();
            }

            Application.Idle += Answer;
            try
            {
                MenuItem("Save As...").PerformClick();
            }
            finally
            {
                // The handler is removed in finally, so a failing click leaves nothing on the
                // application-wide Idle event.
                Application.Idle -= Answer;
            }

            Assert.Equal($"Sales 2026 27_{today.Day}-{today.Month}-{today.Year}", offered);
            using (var image = Image.FromFile(file))
            {
                Assert.Equal(ImageFormat.Png, image.RawFormat);
                // The saved image has the chart control's size.
                Assert.Equal(_chart.chartControl.Size, image.Size);
            }

            // Delete comes after the image is disposed, because Image.FromFile keeps the file open
            // until then.
            File.Delete(file);
        }

        [Fact]
        public void Copy_to_clipboard_puts_the_chart_there_as_an_image()
        {
            _chart.Series = new SeriesInfoList { Sales(ViewType.Bar, Color.Red) };

            MenuItem("Copy to Clipboard...").PerformClick();

            // The image stays the clipboard's: a later paste reads it again.
            Assert.Equal(_chart.chartControl.Size, ClipboardImage().Size);
        }

        [Fact]
        public void Chart_takes_only_its_own_series_infos_and_each_once()
        {
            // Through IChart the chart creates its own series info type, which the cast to
            // SeriesInfo below relies on.
            IChart chart = _chart;
            var info = chart.CreateNewSeriesInfo();
            info.Name = "Sales";
            info.DataSource = _sales;
            info.ArgumentDataMember = "Month";
            info.ValueDataMember = "Amount";
            chart.ChartSeries = new[] { info };
            Assert.Equal(3, _chart.chartControl.Series[0].Points.Count);

            // A series info of another type fails with InvalidCastException, and adding the same
            // info twice to a SeriesInfoList throws with this message.
            Assert.Throws<InvalidCastException>(() => chart.ChartSeries = new IChartSeriesInfo[] { new ForeignSeriesInfo() });
            var series = new SeriesInfoList { (SeriesInfo)info };
            Assert.Equal("Info Already Exists", Assert.Throws<Exception>(() => series.Add((SeriesInfo)info)).Message);
        }

        /// <summary>
        /// The image on the clipboard. Mono's Clipboard.GetImage gives null for an image this
        /// process put there (it asks the X server, which converts only text), so the image is read
        /// from Mono's own clipboard store.
        /// </summary>
        private static Image ClipboardImage()
        {
            var x11 = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            // The store is a static field, so GetValue takes null, and its GetImage is found
            // across public and non-public members.
            var store = x11.GetField("Clipboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return (Image)store.GetType().GetMethod("GetImage", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(store, null);
        }

        /// <summary>
        /// The text of the visible hint window, or null when none is shown.
        /// </summary>
        private static string Hint => Application.OpenForms.Cast<Form>().SingleOrDefault(f => f.GetType().Name == "HintWindow" && f.Visible)?.Text;

        /// <summary>The item of the menu a right click on the chart opens.</summary>
        private ToolStripItem MenuItem(string text)
        {
            // Asserts that the menu opened before returning the item with this exact text.
            UserInput.RightClick(_chart.chartControl);
            Assert.True(_chart.ContextMenuStrip.Visible);
            return _chart.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        /// <summary>Moves the pointer onto the middle of the bar drawn in the colour.</summary>
        private void Hover(Color bar)
        {
            using (var image = Draw())
            {
                var y = image.Height - 40;
                // Every x in the row that matches the bar's colour; the first and last are the
                // bar's edges, and the pointer goes to their midpoint. First throws when no pixel
                // in the row matches.
                var xs = Enumerable.Range(0, image.Width).Where(x => image.GetPixel(x, y).ToArgb() == bar.ToArgb()).ToList();
                UserInput.Hover(_chart.chartControl, new Point((xs.First() + xs.Last()) / 2, y));
            }
        }

        private SeriesInfo Sales(ViewType viewType, params Color[] colours)
        {
            var info = new SeriesInfo { Name = "Sales", DataSource = _sales, ArgumentDataMember = "Month", ValueDataMember = "Amount", ViewType = viewType };
            info.SetColor(colours.ToList());
            return info;
        }

        /// <summary>The sales as whole numbers, in items of an anonymous type.</summary>
        private SeriesInfo Counts(ViewType viewType)
        {
            // Casting the decimal amounts to int gives 300, 900 and 1200 again, so the shares
            // match the Sales series.
            var counts = _sales.Select(s => new { s.Month, Count = (int)s.Amount }).ToList();
            return new SeriesInfo { Name = "Counts", DataSource = counts, ArgumentDataMember = "Month", ValueDataMember = "Count", ViewType = viewType };
        }

        private Bitmap Draw()
        {
            return Screen.Draw(_chart.chartControl);
        }

        private static int Dark(Bitmap image, Rectangle area)
        {
            var dark = 0;
            for (var x = area.Left; x < area.Right; x++)
            {
                for (var y = area.Top; y < area.Bottom; y++)
                {
                    var pixel = image.GetPixel(x, y);
                    // A pixel counts as dark when its red, green and blue add up to less than 200:
                    // black text counts, while a grey of 220 per channel does not.
                    dark += pixel.R + pixel.G + pixel.B < 200 ? 1 : 0;
                }
            }

            return dark;
        }

        /// <summary>The given colours met along a row, left to right, each run once.</summary>
        private static List<Color> ColoursAcross(Bitmap image, int y, params Color[] colours)
        {
            // A pixel outside the given colours sets previous to Color.Empty, so a colour broken
            // by a gap is recorded again when it resumes; red, white, red gives Red twice.
            var runs = new List<Color>();
            var previous = Color.Empty;
            for (var x = 0; x < image.Width; x++)
            {
                var pixel = image.GetPixel(x, y);
                var colour = colours.FirstOrDefault(c => c.ToArgb() == pixel.ToArgb());
                if (!colour.IsEmpty && colour != previous)
                {
                    runs.Add(colour);
                }

                previous = colour;
            }

            return runs;
        }
    }
}
