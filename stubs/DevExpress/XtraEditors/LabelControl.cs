// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A label drawn with its appearance, sizing itself to its text by AutoSizeMode. With
    /// AllowHtmlString its text may hold links, &lt;href=target&gt;text&lt;/href&gt; (or without a
    /// target), drawn underlined; a click on one raises HyperlinkClick.
    /// </summary>
    public class LabelControl : BaseStyleControl
    {
        /// <summary>
        /// Only href tags are recognised. Other tags that DevExpress reads in HTML strings, such as
        /// b, i or color, stay in the text and are drawn as literal characters here.
        /// </summary>
        private static readonly Regex Links = new Regex("<href(?:=([^>]*))?>(.*?)</href>", RegexOptions.IgnoreCase);
        private LabelAutoSizeMode _autoSizeMode;
        private bool _allowHtmlString;
        private readonly List<(Rectangle Bounds, string Link, string Text)> _links = new List<(Rectangle, string, string)>();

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

        public event HyperlinkClickEventHandler HyperlinkClick;

        public bool AllowHtmlString
        {
            get => _allowHtmlString;
            set
            {
                _allowHtmlString = value;
                FitToText();
                Invalidate();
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
            var size = TextRenderer.MeasureText(ShownText, AppearanceFont(null), proposed, flags);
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
            if (_allowHtmlString)
            {
                DrawHtml(e.Graphics, bounds, color);
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, Text, AppearanceFont(null), bounds, color, TextFlags);
            }

            base.OnPaint(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            foreach (var link in _links.ToArray())
            {
                if (link.Bounds.Contains(e.Location))
                {
                    HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs(link.Link ?? string.Empty, link.Text));
                }
            }
        }

        /// <summary>The text as shown: without its link tags when it is HTML.</summary>
        private string ShownText => _allowHtmlString ? Links.Replace(Text ?? string.Empty, "$2") : Text ?? string.Empty;

        /// <summary>Draws the text on one line, piece by piece, the links underlined in the hot-track colour.</summary>
        private void DrawHtml(Graphics graphics, Rectangle bounds, Color color)
        {
            _links.Clear();
            var text = Text ?? string.Empty;
            var font = AppearanceFont(null);
            // HTML text is always drawn on one line here, even in Vertical mode, where DevExpress
            // wraps it within the label's width.
            var flags = TextFormatFlags.NoPadding | TextFormatFlags.SingleLine | TextFormatFlags.Top | TextFormatFlags.Left;
            var x = bounds.X;
            var start = 0;
            void Draw(string piece, Font pieceFont, Color pieceColor, Match link)
            {
                var width = TextRenderer.MeasureText(graphics, piece, pieceFont, bounds.Size, flags).Width;
                var pieceBounds = new Rectangle(x, bounds.Y, width, bounds.Height);
                TextRenderer.DrawText(graphics, piece, pieceFont, pieceBounds, pieceColor, flags);
                if (link != null)
                {
                    _links.Add((new Rectangle(x, bounds.Y, width, pieceFont.Height), link.Groups[1].Success ? link.Groups[1].Value : null, piece));
                }

                x += width;
            }

            using (var linkFont = new Font(font, font.Style | FontStyle.Underline))
            {
                foreach (Match match in Links.Matches(text))
                {
                    Draw(text.Substring(start, match.Index - start), font, color, null);
                    Draw(match.Groups[2].Value, linkFont, SystemColors.HotTrack, match);
                    start = match.Index + match.Length;
                }

                Draw(text.Substring(start), font, color, null);
            }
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
