// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>
    /// Lays out the headers of the visible pages side by side, from the point CalcStartPoint
    /// gives: each as wide as its image slot and text with padding around them.
    /// </summary>
    public class BaseTabHeaderViewInfo
    {
        private const int HorizontalPadding = 8;
        private const int VerticalPadding = 5;
        private const int ImageGap = 4;
        private const int DefaultIndent = 2;

        public BaseTabHeaderViewInfo(BaseTabControlViewInfo viewInfo)
        {
        }

        public BaseTabPageViewInfoCollection AllPages { get; } = new BaseTabPageViewInfoCollection();

        public Rectangle Bounds { get; private set; }

        protected virtual BaseTabPageViewInfo CreatePage(IXtraTabPage page)
        {
            return new BaseTabPageViewInfo(page);
        }

        /// <summary>Where the first header starts within the header strip.</summary>
        protected virtual Point CalcStartPoint(Rectangle bounds)
        {
            return new Point(bounds.X + DefaultIndent, bounds.Y);
        }

        /// <summary>The height of the header strip for the control's pages.</summary>
        internal int CalcHeight(XtraTabControl owner)
        {
            var height = owner.HeaderFont.Height;
            foreach (var page in owner.TabPages)
            {
                height = Math.Max(height, CreatePage(page).ImageSize.Height);
            }

            return height + 2 * VerticalPadding;
        }

        internal void Calc(XtraTabControl owner, Rectangle bounds)
        {
            Bounds = bounds;
            AllPages.Clear();
            var location = CalcStartPoint(bounds);
            foreach (var page in owner.TabPages)
            {
                if (!page.PageVisible)
                {
                    continue;
                }

                var info = CreatePage(page);
                var imageSize = info.ImageSize;
                var textSize = TextRenderer.MeasureText(page.Text ?? string.Empty, owner.HeaderFont);
                var imageWidth = imageSize.IsEmpty ? 0 : imageSize.Width + ImageGap;
                var width = HorizontalPadding + imageWidth + textSize.Width + HorizontalPadding;
                info.Bounds = new Rectangle(location.X, bounds.Y, width, bounds.Height);
                info.Image = imageSize.IsEmpty
                    ? Rectangle.Empty
                    : new Rectangle(location.X + HorizontalPadding, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                info.TextBounds = new Rectangle(location.X + HorizontalPadding + imageWidth, bounds.Y, textSize.Width, bounds.Height);
                AllPages.Add(info);
                location.X += width;
            }
        }
    }
}
