/*
 * Wraps a DevExpress ChartControl with a hidden no-data label, a context menu that copies the
 * chart to the clipboard or saves it as an image, and custom drawing and tooltip handlers. During
 * drawing, bars of the first series take colours from a named palette by point position, and pie
 * slices are labelled with their percentage of the data source total. Hot-tracked points get a
 * hint whose number format follows the Y-axis label pattern, optionally reshaped by a
 * caller-supplied pattern. Series are held as a SeriesInfoList of SeriesInfo settings, and
 * assigning Series triggers RefreshSeries.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    using API.Base;
    using Framework.Utilities;
    using Standard;
    using Utilities;
    using Huxley.Utilities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraCharts;
    using PaletteEntry = DevExpress.XtraCharts.PaletteEntry;
    using Series = DevExpress.XtraCharts.Series;
    using StaLabel = Standard.StaLabel;

    public partial class ExtChart : ExtPanelControlSimple, IChart
    {
        #region Fields

        /// <summary>
        /// Optional callback whose returned pattern wraps the formatted value in hot-track hints;
        /// null means no wrapping.
        /// </summary>
        private CustomToolTipHandle _customToolTipHandle;
        /// <summary>
        /// Created lazily by the Series getter, so it is never null when read through that
        /// property.
        /// </summary>
        private SeriesInfoList _series;
        /// <summary>
        /// Cached by ChartTitle on first access.
        /// </summary>
        private ChartTitle _title;
        private System.ComponentModel.IContainer components;

        internal ChartControl chartControl;
        private DevExpress.Utils.ToolTipController toolTipController;
        internal StaLabel lblNoDataText;
        #endregion

        #region Constructors

        /// <summary>
        /// Keeps the designer's Y-axis label pattern {A:C0}.
        /// </summary>
        public ExtChart()
        {
            InitializeComponent();
            InitContextMenu();
        }

        /// <summary>
        /// Adds itself to the container before building its parts, then switches the Y-axis label
        /// pattern to {V:C0}. Both patterns contain C, so hot-track hints use currency format
        /// either way.
        /// </summary>
        public ExtChart(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            ((XYDiagram)chartControl.Diagram).AxisY.Label.TextPattern = "{V:C0}";
            InitContextMenu();
        }

        /// <summary>
        /// Each item is inserted at index 0, so Save As, inserted last, ends up above Copy to
        /// Clipboard.
        /// </summary>
        private void InitContextMenu()
        {
            var extraContextMenu = new StaContextMenuStrip(components);

            var copyAllMenu = new StaToolStripItem { Text = "Copy to Clipboard..." };
            copyAllMenu.Click += copyAllToClipboard_Click;

            extraContextMenu.Items.Insert(0, copyAllMenu);
            copyAllMenu.Available = true;

            var saveAsMenu = new StaToolStripItem { Text = "Save As..." };
            saveAsMenu.Click += saveAsImage_Click;

            extraContextMenu.Items.Insert(0, saveAsMenu);
            saveAsMenu.Available = true;

            ContextMenuStrip = extraContextMenu;
        }

        /// <summary>
        /// For bar views, only points of the chart's first series are recoloured: the loop finds
        /// the point's index i and takes palette entry i, or the last entry when i is past the
        /// palette's end. Pie views are labelled by CustomDrawPieOptions.
        /// </summary>
        private void chartControl1_CustomDrawSeriesPoint(object sender,
                                                         CustomDrawSeriesPointEventArgs e)
        {
            var options = e.SeriesDrawOptions as BarDrawOptions;
            if (options != null)
            {
                for (int i = 0; i < e.Series.Points.Count; i++)
                {
                    if (e.Series.Points.IndexOf(e.SeriesPoint) == i && chartControl.Series.IndexOf(e.Series) == 0)
                    {
                        // Throws if no palette named "VALNEVIKPalette" has been registered with
                        // the chart.
                        Palette palette = chartControl.PaletteRepository["VALNEVIKPalette"];
                        // Example: with three palette entries, point index 4 gets entry 2, the
                        // last one.
                        PaletteEntry paletteEntry = i < palette.Count ? palette[i] : null;
                        if (paletteEntry == null)
                            paletteEntry = palette[palette.Count - 1];

                        options.Color = paletteEntry.Color;
                        // Gradient fills also take the entry's second colour, so both ends follow
                        // the palette.
                        if (options.FillStyle.Options is RectangleGradientFillOptions)
                            (options.FillStyle.Options as RectangleGradientFillOptions).Color2 = paletteEntry.Color2;
                    }
                }

                var items = e.Series.DataSource as System.Collections.IList;
                if (items != null)
                {
                    foreach (object item in items)
                    {
                        PropertyInfo propertyInfo = item.GetType().GetProperty(Series[0].ValueDataMember);
                        if (propertyInfo == null || !propertyInfo.CanRead)
                            continue;
                        // The value is converted to decimal from any convertible numeric type.
                        decimal value = Convert.ToDecimal(propertyInfo.GetValue(item, null));
                    }
                }
            }

            var pieoptions = e.SeriesDrawOptions as PieDrawOptions;

            CustomDrawPieOptions(pieoptions, e);
        }

        /// <summary>
        /// Reads and writes the text of the label shown when there is no data.
        /// </summary>
        [DefaultValue("No records exist.")]
        public string NoDataText
        {
            get
            {
                return this.lblNoDataText.Text;
            }
            set
            {
                this.lblNoDataText.Text = value;
            }
        }



        /// <summary>
        /// Labels each pie slice with its share of the total. The total is summed over the data
        /// source using the member named by the first SeriesInfo's ValueDataMember; items lacking a
        /// readable property of that name are skipped. Example: values 30 and 10 give 30 / 40 * 100
        /// = 75, labelled "75 %"; 1 out of 3 rounds to 33.3.
        /// </summary>
        private void CustomDrawPieOptions(PieDrawOptions pieoptions, CustomDrawSeriesPointEventArgs e)
        {
            if (pieoptions == null)
            {
                return;
            }

            decimal value = Convert.ToDecimal(e.SeriesPoint.Values[0]);
            var items = e.Series.DataSource as System.Collections.IList;
            decimal total = 0;
            if (items != null)
            {
                foreach (var item in items)
                {
                    PropertyInfo propertyInfo = item.GetType().GetProperty(Series[0].ValueDataMember);

                    if (propertyInfo == null || !propertyInfo.CanRead)
                        continue;
                    decimal val = Convert.ToDecimal(propertyInfo.GetValue(item, null));
                    total += val;
                }
            }

            // A total of zero or less clears the label and hides the whole chart control. A data
            // source that is not an IList also leaves the total at zero.
            if (total > 0 )
            {
              e.LabelText =  string.Format("{0} %", Math.Round((value/total)*100,1));
            } else
            {
                e.LabelText = string.Empty;
                chartControl.Visible = false;
            }

        }

        [DefaultValue(false)]
        public bool ShowLegend { get; set; }

        private int GetFadedColour(int p)
        {
            p = Math.Min(p + 75, 255);
            return p;
        }

        /// <summary>
        /// The getter returns Series itself. The setter casts every item to SeriesInfo, so other
        /// IChartSeriesInfo types throw InvalidCastException. AddRange is List&lt;T&gt;'s own
        /// method, so SeriesInfoList's duplicate check does not run here.
        /// </summary>
        public IEnumerable<IChartSeriesInfo> ChartSeries
        {
            get => Series;
            set
            {
                var list = new SeriesInfoList();
                list.AddRange(value.Cast<SeriesInfo>());

                Series = list;
            }
        }

        /// <summary>
        /// Only the setter calls RefreshSeries; adding to the list returned by the getter does not.
        /// </summary>
        public SeriesInfoList Series
        {
            get
            {
                return _series ?? (_series = new SeriesInfoList());
            }
            set
            {
                _series = value;
                RefreshSeries();
            }
        }

        /// <summary>
        /// Reuses the chart's first title if there is one. Otherwise it adds a new, hidden title,
        /// so Title text stays invisible until TitleVisible is set.
        /// </summary>
        private ChartTitle ChartTitle
        {
            get
            {
                if (_title == null)
                {
                    if (chartControl.Titles.Count > 0)
                    {
                        _title = chartControl.Titles[0];
                    }
                    else
                    {
                        _title = new ChartTitle();
                        chartControl.Titles.Add(_title);
                        _title.Visibility = DevExpress.Utils.DefaultBoolean.False;
                    }
                }
                return _title;
            }
        }

        [DefaultValue(false)]
        public bool ShowSmallFont { get; set; }

        [DefaultValue(false)]
        public bool HasAxisXOnTop { get; set; }

        [DefaultValue(false)]
        public bool ShowSmallYAxisFont { get; set; }

        public string Title
        {
            get
            {
                return ChartTitle.Text;
            }
            set
            {
                if (ChartTitle != null)
                {
                    ChartTitle.Text = value;
                }
            }
        }

        /// <summary>
        /// A Default visibility reads as false.
        /// </summary>
        [DefaultValue(false)]
        public bool TitleVisible
        {
            get
            {
                return ChartTitle.Visibility == DevExpress.Utils.DefaultBoolean.True;
            }
            set
            {
                ChartTitle.Visibility = value
                    ? DevExpress.Utils.DefaultBoolean.True
                    : DevExpress.Utils.DefaultBoolean.False;
            }
        }

        #endregion

        public void SetCustomToolTipHandle(CustomToolTipHandle customToolTipHandle)
        {
            _customToolTipHandle = customToolTipHandle;
        }

        /// <summary>
        /// Shows a hint only when the tracked object carries a SeriesPoint; anything else hides the
        /// hint. Points with a value of zero get no hint.
        /// </summary>
        private void chartControl1_ObjectHotTracked(object sender, HotTrackEventArgs e)
        {
            if (e.AdditionalObject is SeriesPoint element)
            {
                string toolTipTextPattern = null;
                if (_customToolTipHandle != null)
                {
                    toolTipTextPattern = _customToolTipHandle(e.Object.ToString(), element);
                }


                var value = Convert.ToDecimal(element.Values[0]);
                if (value == decimal.Zero) return;

                string formattedValue;
                // The format follows AxisYLabelTextPattern. A % gives P2, so 0.125 becomes 12.50
                // percent. A C or $ gives two-decimal currency in the current culture. Anything
                // else gives the invariant number, with a unit(s) suffix when either argument flag
                // is set.
                if (AxisYLabelTextPattern.Contains("%"))
                {
                    formattedValue = value.ToString("P2");
                }
                else if (AxisYLabelTextPattern.Contains("C") || AxisYLabelTextPattern.Contains("$"))
                {
                    formattedValue = value.ToString("C2");
                }
                else
                {
                    formattedValue = RequiredSerialArgumentOnHotTracked || RequiredSerialArgumentNameOnHotTracked
                        ? $"{value} unit(s)"
                        : value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The caller's pattern places the formatted value at {0}, e.g. "Total: {0}".
                if (toolTipTextPattern != null)
                {
                    formattedValue = string.Format(toolTipTextPattern, formattedValue);
                }

                // The name line takes precedence over the argument line when both flags are set.
                // With the name flag, the hint is the tracked object's text, a line break, then
                // the formatted value.
                if (RequiredSerialArgumentNameOnHotTracked)
                {
                    formattedValue = $"{e.Object}\n{formattedValue}";
                }
                else if (RequiredSerialArgumentOnHotTracked)
                {
                    formattedValue = $"{element.Argument}\n{formattedValue}";
                }

                toolTipController.ShowHint(formattedValue);
                return;
            }
            toolTipController.HideHint();
        }

        /// <summary>
        /// Exports as BMP into memory and rewinds the stream to position 0 so Image.FromStream
        /// reads from the start.
        /// </summary>
        private void copyAllToClipboard_Click(object sender, EventArgs e)
        {
            var stream = new MemoryStream();
            chartControl.ExportToImage(stream, ImageFormat.Bmp);
            stream.Position = 0;

            Clipboard.SetImage(Image.FromStream(stream));
        }

        /// <summary>
        /// Suggests a file name built from the title, with slashes replaced by spaces, plus
        /// day-month-year without zero padding. FilterIndex is 1-based and follows the Filter
        /// order, from 1 for JPEG to 5 for GIF.
        /// </summary>
        private void saveAsImage_Click(object sender, EventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog
            {
                Filter = "JPEG|*.Jpeg|PNG|*.png|BMP|*.bmp|TIFF|*.Tiff|GIF|*.gif",
                RestoreDirectory = true,
                FileName = ChartTitle.Text.Replace('/', ' ').Trim() + "_" + DateUtility.TodayForClient().Day.ToString() + "-" + DateUtility.TodayForClient().Month.ToString() + "-" + DateUtility.TodayForClient().Year.ToString()
            };

            if (sf.ShowDialog() == DialogResult.OK)
            {
                ImageFormat imageFormat;
                switch (sf.FilterIndex)
                {
                    case 1:
                        imageFormat = ImageFormat.Jpeg;
                        break;
                    case 2:
                        imageFormat = ImageFormat.Png;
                        break;
                    case 3:
                        imageFormat = ImageFormat.Bmp;
                        break;
                    case 4:
                        imageFormat = ImageFormat.Tiff;
                        break;
                    case 5:
                        imageFormat = ImageFormat.Gif;
                        break;
                    default:
                        imageFormat = ImageFormat.Png; // Default to PNG if no format is selected
                        break;
                }

                this.chartControl.ExportToImage(sf.FileName, imageFormat);
            }
        }

        /// <summary>
        /// Replaces, rather than appends to, the X-axis custom labels. This method and the axis
        /// properties below cast the diagram to XYDiagram and throw for other diagram types.
        /// </summary>
        public void SetAxisXCustomLabels(CustomAxisLabel[] customlabels)
        {
            ((XYDiagram)chartControl.Diagram).AxisX.CustomLabels.Clear();
            ((XYDiagram)chartControl.Diagram).AxisX.CustomLabels.AddRange(customlabels);
        }

        /// <summary>
        /// Also decides number formatting in hot-track hints.
        /// </summary>
        public string AxisYLabelTextPattern
        {
            get
            {
                return ((XYDiagram)chartControl.Diagram).AxisY.Label.TextPattern;
            }
            set
            {
                ((XYDiagram)chartControl.Diagram).AxisY.Label.TextPattern = value;
            }
        }

        public bool AxisYLogarithmic
        {
            get
            {
                return ((XYDiagram)chartControl.Diagram).AxisY.Logarithmic;
            }
            set
            {
                ((XYDiagram)chartControl.Diagram).AxisY.Logarithmic = value;
            }
        }

        public double AxisYLogarithmicBase
        {
            get
            {
                return ((XYDiagram)chartControl.Diagram).AxisY.LogarithmicBase;
            }
            set
            {
                ((XYDiagram)chartControl.Diagram).AxisY.LogarithmicBase = value;
            }
        }

        public int SideBySideBarDistanceFixed
        {
            get
            {
                return chartControl.SideBySideBarDistanceFixed;
            }
            set
            {
                chartControl.SideBySideBarDistanceFixed = value;
            }
        }

        /// <summary>
        /// Shrinks the legend to 7-point text in the same font family, with 10x10 markers and no
        /// right margin or padding.
        /// </summary>
        public void UseSmallLegend()
        {
            chartControl.Legend.Font = new System.Drawing.Font(chartControl.Legend.Font.FontFamily, 7f);
            chartControl.Legend.MarkerSize = new System.Drawing.Size(10, 10);
            chartControl.Legend.VerticalIndent = 3;
            chartControl.Legend.Margins.Right = 0;
            chartControl.Legend.Padding.Right = 0;
        }

        /// <summary>
        /// When set, hints start with the tracked object's text; this wins over
        /// RequiredSerialArgumentOnHotTracked.
        /// </summary>
        public bool RequiredSerialArgumentNameOnHotTracked { get; set; }

        /// <summary>
        /// When set, hints start with the point's argument, and plain numbers gain a unit(s)
        /// suffix.
        /// </summary>
        public bool RequiredSerialArgumentOnHotTracked { get; set; }

        public bool EnableSeriesLabel { get; set; }
        public bool UseVerticalLegend { get; set; }
        public bool HideAxisXLabel { get; set; }
        public bool HideTickmarks { get; set; }
        public string AxisXTitle { get; set; }

        /// <summary>
        /// Returns the concrete type that the ChartSeries setter accepts.
        /// </summary>
        public IChartSeriesInfo CreateNewSeriesInfo()
        {
            return new SeriesInfo();
        }

        /// <summary>
        /// components also owns the tooltip controller created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The chart and the no-data label both fill the control. The label starts hidden, and the
        /// chart starts with one series named Main Series with its labels off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraCharts.XYDiagram xyDiagram1 = new DevExpress.XtraCharts.XYDiagram();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel2 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            this.chartControl = new DevExpress.XtraCharts.ChartControl();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.lblNoDataText = new StaLabel();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // chartControl
            // 
            this.chartControl.AppearanceNameSerializable = "Light";
            this.chartControl.BorderOptions.Visibility = DevExpress.Utils.DefaultBoolean.False;
            xyDiagram1.AxisX.Tickmarks.MinorVisible = false;
            xyDiagram1.AxisX.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.GridLines.Color = System.Drawing.Color.Gray;
            xyDiagram1.AxisY.Label.TextPattern = "{A:C0}";
            xyDiagram1.AxisY.Tickmarks.MinorVisible = false;
            xyDiagram1.AxisY.VisibleInPanesSerializable = "-1";
            xyDiagram1.AxisY.WholeRange.AutoSideMargins = true;
            xyDiagram1.DefaultPane.BorderVisible = false;
            this.chartControl.Diagram = xyDiagram1;
            this.chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartControl.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartControl.Location = new System.Drawing.Point(0, 0);
            this.chartControl.Name = "chartControl";
            this.chartControl.PaletteName = "Concourse";
            sideBySideBarSeriesLabel1.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            series1.Label = sideBySideBarSeriesLabel1;
            series1.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
            series1.Name = "Main Series";
            this.chartControl.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
            series1};
            sideBySideBarSeriesLabel2.LineVisibility = DevExpress.Utils.DefaultBoolean.True;
            this.chartControl.SeriesTemplate.Label = sideBySideBarSeriesLabel2;
            this.chartControl.SeriesTemplate.LabelsVisibility = DevExpress.Utils.DefaultBoolean.False;
            this.chartControl.Size = new System.Drawing.Size(200, 100);
            this.chartControl.TabIndex = 0;
            this.chartControl.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.chartControl1_ObjectHotTracked);
            this.chartControl.CustomDrawSeriesPoint += new DevExpress.XtraCharts.CustomDrawSeriesPointEventHandler(this.chartControl1_CustomDrawSeriesPoint);
            // 
            // lblNoDataText
            // 
            this.lblNoDataText.BackColor = System.Drawing.SystemColors.Control;
            this.lblNoDataText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNoDataText.Font = new System.Drawing.Font("Tahoma", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoDataText.Location = new System.Drawing.Point(0, 0);
            this.lblNoDataText.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.lblNoDataText.Name = "lblNoDataText";
            this.lblNoDataText.Size = new System.Drawing.Size(200, 100);
            this.lblNoDataText.TabIndex = 0;
            this.lblNoDataText.Text = "No records exist.";
            this.lblNoDataText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNoDataText.Visible = false;
            // 
            // ExtChart
            // 
            this.Controls.Add(this.chartControl);
            this.Controls.Add(this.lblNoDataText);
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            ((System.ComponentModel.ISupportInitialize)(xyDiagram1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

    }

    /// <summary>
    /// Plain settings for one chart series: name, data source and member names, colours, view type
    /// and direction.
    /// </summary>
    public class SeriesInfo : IChartSeriesInfo
    {
        public string Name { get; set; }

        public object DataSource { get; set; }

        public string ArgumentDataMember { get; set; }

        public string ValueDataMember { get; set; }

        /// <summary>
        /// Write-only; replaces Colors with a one-element array.
        /// </summary>
        public Color Color { set { Colors = new[] { value }; } }

        public Color[] Colors { get; set; }

        public bool AngledLabels { get; set; }
        /// <summary>
        /// Copies the list into a new array, so later changes to the list do not affect Colors.
        /// </summary>
        public void SetColor(List<Color> colors)
        {
            Colors = colors.ToArray();
        }

        public ViewType ViewType; //DevExpress series view type enumeration, Line, bar etc...

        public SeriesDirection SeriesDirection;

        public bool LineMarkerSizeVisible;
    }
    /// <summary>
    /// Rejects a SeriesInfo already in the list. SeriesInfo does not override Equals, so the check
    /// is by reference. The new modifier hides List&lt;T&gt;.Add, so the check runs only when Add
    /// is called through a SeriesInfoList reference.
    /// </summary>
    public class SeriesInfoList : List<SeriesInfo>
    {
        public new void Add(SeriesInfo info)
        {
            if (Contains(info))
                throw new Exception("Info Already Exists");
            base.Add(info);
        }
    }
}
