using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Utilities;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// A borderless tip window: a rounded body with an arrow, drawn by the derived form in the
    /// colours of the message's severity. It is shown beside its field without taking the focus
    /// from it and without a taskbar button.
    /// </summary>
    public class BaseTipForm : Form
    {
        public BaseTipForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        /// <summary>
        /// The arrow's outline, in the form's coordinates.
        /// </summary>
        public Point[] ArrowPath { get; set; }

        public int CornerRadius { get; set; }

        /// <summary>
        /// The inner panel: X and Y are its position, Width and Height what it is smaller than
        /// the form.
        /// </summary>
        public RectangleF InsideRectOffset { get; set; }

        public Padding TextPadding { get; set; }

        public Font TextFont { get; set; }

        public Font HeaderTextFont { get; set; }

        public Color TextForeColor { get; set; }

        public Color HeaderForeColor { get; set; }

        public Color WarningBorderColor { get; set; }

        public Color WarningHoverColor { get; set; }

        public Color InfoBorderColor { get; set; }

        public Color InfoHoverColor { get; set; }

        public Color ErrorBorderColor { get; set; }

        public Color ErrorHoverColor { get; set; }

        /// <summary>
        /// The inner panel's gradient, from the first colour at the top to the second.
        /// </summary>
        public (Color, Color) WarningBackgroundLinearColors { get; set; }

        public (Color, Color) InfoBackgroundLinearColors { get; set; }

        public (Color, Color) ErrorBackgroundLinearColors { get; set; }

        /// <summary>
        /// The brushes the form paints with; they live as long as the form.
        /// </summary>
        public BrushCache Brushes { get; } = new BrushCache();

        protected override bool ShowWithoutActivation => true;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Brushes.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
