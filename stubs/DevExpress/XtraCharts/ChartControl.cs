// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// A chart: its titles on top, its legend on the right and its series in the diagram, drawn
    /// plainly as bars, lines or pies in the colours of the palette named PaletteName.
    /// CustomDrawSeriesPoint is raised for each point as it is drawn (on screen and in an export);
    /// ObjectHotTracked is raised when the pointer comes onto another point or leaves one.
    /// AppearanceNameSerializable and SeriesTemplate are kept; the look is always the plain one.
    /// </summary>
    public class ChartControl : Control, ISupportInitialize
    {
        private List<ChartHotSpot> _hotSpots = new List<ChartHotSpot>();
        private Diagram _diagram;
        private string _paletteName = PaletteRepository.Concourse;
        private int _sideBySideBarDistanceFixed = 1;
        private object _hotObject;
        private SeriesPoint _hotPoint;

        public ChartControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            Series = new SeriesCollection(this);
            Titles = new ChartTitleCollection(this);
            Legend = new Legend(this);
            _diagram = new XYDiagram();
        }

        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

        public event HotTrackEventHandler ObjectHotTracked;

        public Diagram Diagram
        {
            get => _diagram;
            set
            {
                _diagram = value;
                Invalidate();
            }
        }

        public SeriesCollection Series { get; }

        public Series[] SeriesSerializable
        {
            get => Series.ToArray();
            set
            {
                Series.Clear();
                foreach (var series in value)
                {
                    Series.Add(series);
                }
            }
        }

        public Series SeriesTemplate { get; } = new Series();

        public ChartTitleCollection Titles { get; }

        public Legend Legend { get; }

        public PaletteRepository PaletteRepository { get; } = new PaletteRepository();

        public string PaletteName
        {
            get => _paletteName;
            set
            {
                _paletteName = value;
                Invalidate();
            }
        }

        public string AppearanceNameSerializable { get; set; }

        public RectangularBorder BorderOptions { get; } = new RectangularBorder();

        /// <summary>The gap in pixels between the bars of different series in one argument's slot.</summary>
        public int SideBySideBarDistanceFixed
        {
            get => _sideBySideBarDistanceFixed;
            set
            {
                _sideBySideBarDistanceFixed = value;
                Invalidate();
            }
        }

        /// <summary>The palette named PaletteName, or the built-in one while that name is not in the repository.</summary>
        internal Palette Palette => PaletteRepository.TryGetValue(PaletteName ?? string.Empty, out var palette)
            ? palette
            : PaletteRepository[PaletteRepository.Concourse];

        /// <summary>Draws the chart at its size into an image of the given format.</summary>
        public void ExportToImage(Stream stream, ImageFormat format)
        {
            using (var image = Render())
            {
                image.Save(stream, format);
            }
        }

        public void ExportToImage(string filePath, ImageFormat format)
        {
            using (var image = Render())
            {
                image.Save(filePath, format);
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        internal void RaiseCustomDrawSeriesPoint(CustomDrawSeriesPointEventArgs e)
        {
            CustomDrawSeriesPoint?.Invoke(this, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var hotSpots = new ChartPainter(this, e.Graphics).Draw(ClientRectangle);
            ChartHotSpot.DisposeAll(_hotSpots);
            _hotSpots = hotSpots;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var spot = _hotSpots.LastOrDefault(s => s.Path.IsVisible(e.Location));
            HotTrack(spot?.Series ?? (object)Diagram, spot?.Point);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            HotTrack(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ChartHotSpot.DisposeAll(_hotSpots);
                _hotSpots.Clear();
            }

            base.Dispose(disposing);
        }

        private void HotTrack(object obj, SeriesPoint point)
        {
            if (obj == _hotObject && point == _hotPoint)
            {
                return;
            }

            _hotObject = obj;
            _hotPoint = point;
            ObjectHotTracked?.Invoke(this, new HotTrackEventArgs(obj, point));
        }

        private Bitmap Render()
        {
            var image = new Bitmap(System.Math.Max(Width, 1), System.Math.Max(Height, 1));
            using (var graphics = Graphics.FromImage(image))
            {
                ChartHotSpot.DisposeAll(new ChartPainter(this, graphics).Draw(new Rectangle(Point.Empty, image.Size)));
            }

            return image;
        }
    }
}
