using System;
using System.Drawing;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Widgets
{
    public partial class LoadingSkeleton : UserControl
    {
        private bool _isLightToDark;

        public int Opacity { get; set; } = 100;
        public int MinColorValue { get; set; } = 190;
        public int MaxColorValue { get; set; } = 240;

        public LoadingSkeleton()
        {
            InitializeComponent();
            DoubleBuffered = true;
        }

        /// <summary>
        /// Showing or hiding also starts or stops the pulse timer.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (value)
            {
                LoadingScreenTimer?.Start();
            }
            else
            {
                LoadingScreenTimer?.Stop();
            }

            base.SetVisibleCore(value);
        }

        private void LoadingScreenTimerTick(object sender, EventArgs e)
        {
            ChangeColor();
        }

        protected virtual void ChangeColor()
        {
            // Steps the grey value by 2 per tick.
            var direction = _isLightToDark ? 2 : -2;
            // Wraps the value into MinColorValue..MaxColorValue: with 190..240, 240 + 2 gives 52 %
            // 51 + 190 = 191, and 190 - 2 gives -2 % 51 + 190 = 188, because C# % keeps the sign.
            var colorValue = (BackColor.R + direction - MinColorValue) % (MaxColorValue - MinColorValue + 1) + MinColorValue;
            BackColor = Color.FromArgb(Opacity, colorValue, colorValue, colorValue);
            // The direction flips only when a bound is hit exactly, and holds until the other one.
            _isLightToDark = colorValue == MinColorValue || (_isLightToDark && colorValue != MaxColorValue);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
