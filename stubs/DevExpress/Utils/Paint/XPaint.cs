// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils.Paint
{
    /// <summary>Drawing helpers; Graphics is the one in use.</summary>
    public class XPaint
    {
        public static XPaint Graphics { get; } = new XPaint();

        /// <summary>
        /// Draws a text with one part of it highlighted: the part starting at startIndex (or
        /// found by its text, ignoring case when asked) in its own fore and back colours, the
        /// rest in the appearance's colours.
        /// </summary>
        public void DrawMultiColorString(GraphicsCache cache, Rectangle bounds, string text, string highlight, AppearanceObject appearance,
            Color highlightForeColor, Color highlightBackColor, bool ignoreCase, int startIndex)
        {
            text = text ?? string.Empty;
            var font = appearance.GetFont();
            var foreColor = appearance.GetForeColor(SystemColors.WindowText);
            appearance.FillBackground(cache.Graphics, bounds, appearance.GetBackColor(SystemColors.Window));
            var index = startIndex >= 0 ? startIndex : text.IndexOf(highlight ?? string.Empty, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
            var length = Math.Min(highlight?.Length ?? 0, Math.Max(0, text.Length - Math.Max(0, index)));
            const TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
            var area = new Rectangle(bounds.Left + 3, bounds.Top, bounds.Width - 6, bounds.Height);
            if (index < 0 || length == 0)
            {
                TextRenderer.DrawText(cache.Graphics, text, font, area, foreColor, flags);
                return;
            }

            var x = area.Left;
            foreach (var (part, highlighted) in new[] { (text.Substring(0, index), false), (text.Substring(index, length), true), (text.Substring(index + length), false) })
            {
                if (part.Length == 0)
                {
                    continue;
                }

                var width = TextRenderer.MeasureText(cache.Graphics, part, font, area.Size, flags).Width;
                var partBounds = new Rectangle(x, area.Top, Math.Min(width, area.Right - x), area.Height);
                if (highlighted)
                {
                    cache.FillRectangle(cache.GetSolidBrush(highlightBackColor), partBounds);
                }

                TextRenderer.DrawText(cache.Graphics, part, font, partBounds, highlighted ? highlightForeColor : foreColor, flags);
                x += width;
            }
        }
    }
}
