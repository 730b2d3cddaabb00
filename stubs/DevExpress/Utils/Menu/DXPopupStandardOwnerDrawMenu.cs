// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils.Menu
{
    /// <summary>
    /// A popup menu whose items are measured and drawn by a DXMenuItemPainter.
    /// </summary>
    public class DXPopupStandardOwnerDrawMenu : DXPopupStandardMenu
    {
        private readonly DXMenuItemPainter _painter;

        public DXPopupStandardOwnerDrawMenu(DXMenuItemPainter painter, DXPopupMenu menu)
            : base(menu)
        {
            _painter = painter ?? new DXMenuItemPainter();
        }

        protected override ToolStripMenuItem CreateItem(DXMenuItem item)
        {
            return new PaintedItem(_painter, item);
        }

        /// <summary>A strip item that the painter sizes and draws.</summary>
        private class PaintedItem : ToolStripMenuItem
        {
            private static readonly Size MaxImageSize = new Size(16, 16);
            private readonly DXMenuItemPainter _painter;
            private readonly DXMenuItem _item;

            public PaintedItem(DXMenuItemPainter painter, DXMenuItem item)
                : base(item.Caption)
            {
                _painter = painter;
                _item = item;
            }

            public override Size GetPreferredSize(Size constrainingSize)
            {
                using (var bitmap = new Bitmap(1, 1))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    var args = new DXMeasureItemEventArgs(graphics, MaxImageSize);
                    _painter.DoMeasureItem(_item, args);
                    return new Size(args.ItemWidth, args.ItemHeight);
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                var state = DrawItemState.None;
                if (Selected) state |= DrawItemState.Selected;
                if (!Enabled) state |= DrawItemState.Disabled;
                using (var cache = new GraphicsCache(e.Graphics))
                {
                    _painter.DoDrawItem(_item, new DXDrawItemEventArgs(cache, new Rectangle(Point.Empty, Size), state, MaxImageSize));
                }
            }
        }
    }
}
