// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// The look of a control or of one of its states: font, colours and text options. Setting a
    /// value turns its Use option on (or off for an empty value); a value is in force only while
    /// its Use option is on.
    /// </summary>
    public class AppearanceObject : ICloneable, IDisposable
    {
        private Font _font;
        private Color _foreColor;
        private Color _backColor;
        private Color _backColor2;
        private Color _borderColor;
        private LinearGradientMode _gradientMode = LinearGradientMode.Horizontal;

        /// <summary>A new appearance with the values of another.</summary>
        public AppearanceObject(AppearanceObject source)
            : this()
        {
            Assign(source);
        }

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
            TextOptions = new TextOptions();
            Options.Changed += (s, e) => OnChanged();
            TextOptions.Changed += (s, e) => OnChanged();
        }

        /// <summary>Raised after any value or option changes.</summary>
        internal event EventHandler Changed;

        public AppearanceOptions Options { get; }

        public TextOptions TextOptions { get; }

        public Font Font
        {
            get => _font ?? System.Windows.Forms.Control.DefaultFont;
            set
            {
                _font = value;
                Options.UseFont = value != null;
                OnChanged();
            }
        }

        public Color ForeColor
        {
            get => _foreColor;
            set { _foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); }
        }

        public Color BackColor
        {
            get => _backColor;
            set { _backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); }
        }

        public Color BackColor2
        {
            get => _backColor2;
            set { _backColor2 = value; OnChanged(); }
        }

        public Color BorderColor
        {
            get => _borderColor;
            set { _borderColor = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); }
        }

        public LinearGradientMode GradientMode
        {
            get => _gradientMode;
            set { _gradientMode = value; OnChanged(); }
        }

        public void Assign(AppearanceObject source)
        {
            if (source == null)
            {
                return;
            }

            _font = source._font;
            _foreColor = source._foreColor;
            _backColor = source._backColor;
            _backColor2 = source._backColor2;
            _borderColor = source._borderColor;
            _gradientMode = source._gradientMode;
            Options.Assign(source.Options);
            TextOptions.Assign(source.TextOptions);
            OnChanged();
        }

        /// <summary>Same as Assign.</summary>
        public void AssignInternal(AppearanceObject source)
        {
            Assign(source);
        }

        public virtual object Clone()
        {
            var clone = new AppearanceObject();
            clone.Assign(this);
            return clone;
        }

        /// <summary>The size of one line of text in this appearance's font.</summary>
        public Size CalcDefaultTextSize(Graphics graphics)
        {
            return System.Windows.Forms.TextRenderer.MeasureText(graphics, "Wg", Font);
        }

        public Brush GetForeBrush(DevExpress.Utils.Drawing.GraphicsCache cache)
        {
            return cache.GetSolidBrush(GetForeColor(System.Drawing.SystemColors.ControlText));
        }

        /// <summary>A string format with this appearance's alignment, wrapping and trimming.</summary>
        public StringFormat GetStringFormat()
        {
            var format = new StringFormat();
            format.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            format.LineAlignment = TextOptions.VAlignment == VertAlignment.Top ? StringAlignment.Near : TextOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            if (TextOptions.WordWrap != WordWrap.Wrap)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }

            format.Trimming = TextOptions.Trimming == Trimming.EllipsisCharacter ? StringTrimming.EllipsisCharacter
                : TextOptions.Trimming == Trimming.EllipsisWord ? StringTrimming.EllipsisWord
                : TextOptions.Trimming == Trimming.EllipsisPath ? StringTrimming.EllipsisPath : StringTrimming.None;
            return format;
        }

        /// <summary>Draws the text in bounds with the font, fore colour and text options in force.</summary>
        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            TextRenderer.DrawText(cache.Graphics, text, GetFont(Control.DefaultFont), bounds,
                GetForeColor(SystemColors.WindowText), TextOptions.GetFlags(HorzAlignment.Center, VertAlignment.Center));
        }

        /// <summary>The font in force: this appearance's, or the default font.</summary>
        public Font GetFont() => GetFont(System.Windows.Forms.Control.DefaultFont);

        public TextOptions GetTextOptions() => TextOptions;

        /// <summary>Draws the text in the foreground colour in force.</summary>
        public void DrawString(Drawing.GraphicsCache cache, string text, Rectangle bounds, Font font, StringFormat format)
        {
            cache.DrawString(text, font, cache.GetSolidBrush(GetForeColor(System.Drawing.SystemColors.ControlText)), bounds, format);
        }

        /// <summary>The size a line of text takes in this appearance's font.</summary>
        public Size CalcDefaultTextSize()
        {
            return System.Windows.Forms.TextRenderer.MeasureText("Wg", GetFont());
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The value in force: this appearance's when its option is on, else the fallback.
        /// </summary>
        internal Color GetForeColor(Color fallback) => Options.UseForeColor && !_foreColor.IsEmpty ? _foreColor : fallback;

        internal Color GetBackColor(Color fallback) => Options.UseBackColor && !_backColor.IsEmpty ? _backColor : fallback;

        internal Color GetBorderColor(Color fallback) => Options.UseBorderColor && !_borderColor.IsEmpty ? _borderColor : fallback;

        internal Font GetFont(Font fallback) => Options.UseFont && _font != null ? _font : fallback;

        /// <summary>Fills the rectangle with the back colour, or its gradient with BackColor2.</summary>
        internal void FillBackground(Graphics graphics, Rectangle bounds, Color backColor)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0 || backColor.A == 0)
            {
                return;
            }

            if (Options.UseBackColor && !_backColor2.IsEmpty)
            {
                using (var brush = new LinearGradientBrush(bounds, backColor, _backColor2, _gradientMode))
                {
                    graphics.FillRectangle(brush, bounds);
                }

                return;
            }

            using (var brush = new SolidBrush(backColor))
            {
                graphics.FillRectangle(brush, bounds);
            }
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
