// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils.Menu
{
    /// <summary>
    /// Measures and draws the items of an owner-drawn popup menu: a side strip for the image on
    /// the left, then the caption.
    /// </summary>
    public class DXMenuItemPainter
    {
        private const int TextPadding = 8;

        protected Font MenuFont => SystemFonts.MenuFont;

        public virtual void DoMeasureItem(DXMenuItem item, DXMeasureItemEventArgs e)
        {
            var text = TextRenderer.MeasureText(item.Caption ?? string.Empty, MenuFont);
            var glyph = GetGlyphSize(e.MaxImageSize);
            e.ItemWidth = GetSideStripSize(e.MaxImageSize) + GetSideStripTextIndent() + text.Width + TextPadding * 2;
            e.ItemHeight = System.Math.Max(glyph.Height, text.Height) + 6;
        }

        public virtual void DoDrawItem(DXMenuItem item, DXDrawItemEventArgs e)
        {
            var info = CalcDrawInfo(item, e);
            var selected = (e.State & DrawItemState.Selected) != 0;
            e.Cache.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Menu, info.Bounds);
            e.Cache.FillRectangle(SystemBrushes.Control, info.SideStripBounds);
            var color = !item.Enabled ? SystemColors.GrayText : selected ? SystemColors.HighlightText : SystemColors.MenuText;
            TextRenderer.DrawText(e.Graphics, item.Caption, MenuFont, info.TextBounds, color, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            DrawImage(item, e, info, selected);
        }

        protected virtual Size GetGlyphSize(Size maxImageSize)
        {
            return maxImageSize.IsEmpty ? new Size(16, 16) : maxImageSize;
        }

        protected virtual int GetSideStripTextIndent()
        {
            return TextPadding;
        }

        protected virtual int GetSideStripSize(Size maxImageSize)
        {
            return GetGlyphSize(maxImageSize).Width + 8;
        }

        protected virtual void DrawImage(DXMenuItem item, DXDrawItemEventArgs e, DrawInfo info, bool selected)
        {
            if (item.Image == null)
            {
                return;
            }

            var glyph = GetGlyphSize(e.MaxImageSize);
            var r = info.SideStripBounds;
            var dest = new Rectangle(r.X + (r.Width - glyph.Width) / 2, r.Y + (r.Height - glyph.Height) / 2, glyph.Width, glyph.Height);
            e.Cache.Paint.DrawImage(e.Graphics, item.Image, dest, new Rectangle(Point.Empty, item.Image.Size), item.Enabled);
        }

        protected DrawInfo CalcDrawInfo(DXMenuItem item, DXDrawItemEventArgs e)
        {
            var strip = GetSideStripSize(e.MaxImageSize);
            var bounds = e.Bounds;
            var side = new Rectangle(bounds.X, bounds.Y, strip, bounds.Height);
            var textLeft = side.Right + GetSideStripTextIndent();
            var text = new Rectangle(textLeft, bounds.Y, bounds.Right - textLeft - TextPadding, bounds.Height);
            return new DrawInfo(bounds, side, text);
        }

        /// <summary>Where the parts of one item are drawn.</summary>
        public class DrawInfo
        {
            public DrawInfo(Rectangle bounds, Rectangle sideStripBounds, Rectangle textBounds)
            {
                Bounds = bounds;
                SideStripBounds = sideStripBounds;
                TextBounds = textBounds;
            }

            public Rectangle Bounds { get; }

            public Rectangle SideStripBounds { get; }

            public Rectangle TextBounds { get; }
        }
    }
}
