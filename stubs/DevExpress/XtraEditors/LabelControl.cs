// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A label drawn with its appearance, sizing itself to its text by AutoSizeMode.</summary>
    public class LabelControl : BaseStyleControl
    {
        private LabelAutoSizeMode _autoSizeMode;

        public LabelControl()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            BackColor = Color.Transparent;
            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => _autoSizeMode;
            set
            {
                _autoSizeMode = value;
                FitToText();
            }
        }

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                FitToText();
                Invalidate();
            }
        }

        public override Size CalcBestSize()
        {
            var flags = TextFlags;
            var proposed = _autoSizeMode == LabelAutoSizeMode.Vertical ? new Size(Math.Max(1, Width), int.MaxValue) : new Size(int.MaxValue, int.MaxValue);
            var size = TextRenderer.MeasureText(Text ?? string.Empty, AppearanceFont(null), proposed, flags);
            return new Size(size.Width + Padding.Horizontal, Math.Max(size.Height, AppearanceFont(null).Height) + Padding.Vertical);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            FitToText();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_autoSizeMode == LabelAutoSizeMode.Vertical)
            {
                FitToText();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (Appearance.Options.UseBackColor)
            {
                Appearance.FillBackground(e.Graphics, ClientRectangle, Appearance.BackColor);
            }

            DrawBorder(e.Graphics, Appearance.GetBorderColor(SystemColors.ControlDark));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var bounds = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            var color = Enabled ? AppearanceForeColor(null) : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, Text, AppearanceFont(null), bounds, color, TextFlags);
            base.OnPaint(e);
        }

        internal override void OnAppearanceChanged()
        {
            FitToText();
            base.OnAppearanceChanged();
        }

        private TextFormatFlags TextFlags
        {
            get
            {
                var flags = Appearance.TextOptions.GetFlags(HorzAlignment.Near, VertAlignment.Top);
                return _autoSizeMode == LabelAutoSizeMode.Vertical ? (flags & ~TextFormatFlags.SingleLine) | TextFormatFlags.WordBreak : flags;
            }
        }

        private void FitToText()
        {
            if (_autoSizeMode == LabelAutoSizeMode.None)
            {
                return;
            }

            var best = CalcBestSize();
            var width = _autoSizeMode == LabelAutoSizeMode.Vertical ? Width : best.Width;
            if (MaximumSize.Width > 0) width = Math.Min(width, MaximumSize.Width);
            var height = best.Height;
            if (MaximumSize.Height > 0) height = Math.Min(height, MaximumSize.Height);
            if (Width != width || Height != height)
            {
                Size = new Size(width, height);
            }
        }
    }
}
