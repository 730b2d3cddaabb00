/*
 * Paints a panel with a vertical gradient built from an ordered list of colour stops, drawn over
 * the base paint. A single stop gives a solid fill; two or more become a GDI+ ColorBlend whose
 * colours and positions come, in list order, from GradientInfos. An empty list adds nothing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Gradient panel multiple colour support 
    /// </summary>
    public class ExtGradientPanel : ExtPanelControlSimple
    {
        /// <summary>
        /// The list instance never changes; callers and the designer edit its items in place
        /// through BackColors.
        /// </summary>
        private GradientInfos _gradientColors = new GradientInfos();

        public ExtGradientPanel()
            : base()
        {
        }

        /// <summary>
        /// Content serialisation makes the designer persist the list's items, since the property
        /// has no setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GradientInfos BackColors
        {
            get { return _gradientColors; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first, so the gradient is drawn on top of it.
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            var rect = new RectangleF(0, 0, Width, Height);
            // The fill is inset one pixel; a 100x40 panel gets 98x38 at (1,1), and a panel 2
            // pixels or less in either direction draws nothing.
            rect.Inflate(-1, -1);
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            // The transparent end colours are placeholders; InterpolationColors replaces them when
            // there are several stops, and the brush goes unused for a single stop.
            using (var brush = new LinearGradientBrush(rect, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical))
            {
                if (_gradientColors.Count == 1)
                {
                    // One stop is filled as a solid colour, and its position is ignored.
                    using (var solid = new SolidBrush(_gradientColors[0].Color))
                        e.Graphics.FillRectangle(solid, rect);
                }
                else if (_gradientColors.Count > 1)
                {
                    var colorBlend = new ColorBlend(_gradientColors.Count);
                    colorBlend.Colors = _gradientColors.GetColors().ToArray();
                    // GDI+ requires the first position to be 0 and the last 1. For example, stops
                    // (Red, 0), (White, 0.5) and (Blue, 1) run red at the top, white in the middle
                    // and blue at the bottom.
                    colorBlend.Positions = _gradientColors.GetPostions().ToArray();
                    brush.InterpolationColors = colorBlend;
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
        }
    }


    public class GradientInfos : System.Collections.Generic.List<GradientInfo>
    {
        /// <summary>
        /// Colours are returned in list order, matching GetPostions index for index.
        /// </summary>
        public System.Collections.Generic.List<Color> GetColors()
        {
            var colors = new System.Collections.Generic.List<Color>();
            foreach (var item in this)
            {
                colors.Add(item.Color);
            }

            return colors;
        }

        public System.Collections.Generic.List<float> GetPostions()
        {
            var postions = new System.Collections.Generic.List<float>();
            foreach (var item in this)
            {
                postions.Add(item.Position);
            }

            return postions;
        }
    }

    public class GradientInfo
    {
        /// <summary>
        /// Starts at 0 until a valid value is assigned.
        /// </summary>
        private float _postion;

        public GradientInfo()
        {
            this.Color = Color.Transparent;
        }

        /// <summary>
        /// Color of gradient
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Position of gradient should fall between 0 and 1
        /// </summary>
        public float Position
        {
            get { return _postion; }
            set
            {
                // Values outside 0 to 1 are ignored, keeping the previous position; assigning 1.5
                // to a new stop leaves it at 0.
                if (value <= 1.0f && value >= 0.0f)
                {
                    _postion = value;
                }
            }
        }
    }
}
