// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A progress bar for work of unknown length: a block runs across the bar while it is shown.
    /// </summary>
    public class MarqueeProgressBarControl : BaseEdit
    {
        private const int BlockWidth = 40;
        private readonly Timer _timer = new Timer { Interval = 40 };
        private int _offset;

        public MarqueeProgressBarControl()
        {
            SetStyle(ControlStyles.Selectable, false);
            Size = new Size(150, 18);
            _timer.Tick += (s, e) =>
            {
                _offset = (_offset + 4) % Math.Max(1, Width + BlockWidth);
                Invalidate();
            };
        }

        public new RepositoryItemMarqueeProgressBar Properties => (RepositoryItemMarqueeProgressBar)base.Properties;

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemMarqueeProgressBar();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _timer.Enabled = Visible && Enabled;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            _timer.Enabled = Visible && Enabled && IsHandleCreated;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            _timer.Enabled = Visible && Enabled && IsHandleCreated;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            DrawFrame(e.Graphics, false);
        }

        /// <summary>Paint handlers draw first; the moving block is drawn over what they drew.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Enabled)
            {
                var area = ClientRectangle;
                area.Inflate(-BorderWidth - 1, -BorderWidth - 1);
                var block = Rectangle.Intersect(area, new Rectangle(area.X + _offset - BlockWidth, area.Y, BlockWidth, area.Height));
                e.Graphics.FillRectangle(SystemBrushes.Highlight, block);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
