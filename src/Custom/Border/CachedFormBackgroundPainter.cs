/*
 * Fills an MDI child form with four quadrant rectangles whose colors are sampled from the MDI
 * parent window's pixels at the child's corners. On the first Paint it works out offsets between
 * the MdiClient and the parent. On any Paint whose control bounds differ from the cached bounds,
 * it rebuilds the quadrants and resamples the colors, then fills them. Each Corner owns its brush,
 * so the list is disposed and cleared before a rebuild and on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Controls.Utilities;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Border
{
    public class CachedFormBackgroundPainter : IPainter, IDisposable
    {
        private readonly SolidBrush _defaultBackgroundBrush;
        private readonly Form _mdiParent;
        private int _margin;

        #region Nested types
        /// <summary>
        /// Describes one quadrant: the area it fills in control coordinates, the point sampled on
        /// the parent window, and the brush holding the sampled color.
        /// </summary>
        private class Corner : IDisposable
        {
            public Rectangle Bounds { get; }

            public Point Probe { get; }

            public SolidBrush Brush { get; }

            public Corner(Rectangle bounds, Point probe, Color color)
            {
                Bounds = bounds;
                Probe = probe;
                Brush = new SolidBrush(color);
            }

            public void Dispose()
            {
                Brush?.Dispose();
            }
        }
        #endregion

        private static readonly Color DefaultBackground = Color.FromArgb(255, 171, 171, 171);
        private bool _disposed;
        private bool _initialised;
        private int _titleBarHeight;
        private int _menuBarHeight;
        private Rectangle _cache;
        private List<Corner> _corners;

        public CachedFormBackgroundPainter(Form mdiParent)
        {
            // A parent is required because every color sample reads from its window handle.
            _mdiParent = mdiParent ?? throw new ArgumentNullException("mdiParent");
            _corners = new List<Corner>();
            _defaultBackgroundBrush = new SolidBrush(DefaultBackground);
        }

        public void Paint(Control control, Graphics graphics)
        {
            // Offsets are computed once. For a control that is not an MDI child form they stay
            // zero, so probes are the bounds shifted only by the parent's position.
            if (!_initialised)
            {
                Form form = control as Form;
                if (form != null && form.IsMdiChild)
                {
                    MdiClient client = control.Parent as MdiClient;
                    // The gap between the client area's screen position and its Left/Top becomes
                    // the left margin and the title bar height. The menu bar height is a fixed
                    // value.
                    Rectangle outer = client.RectangleToScreen(client.ClientRectangle);
                    _margin = outer.Left - client.Left;
                    _titleBarHeight = outer.Top - client.Top;
                    _menuBarHeight = 24;
                }
                _initialised = true;
            }

            // The cache is checked against Bounds, not ClientRectangle, so moving the form
            // triggers a resample as well as resizing it.
            if (_cache != control.Bounds)
            {
                Reset(control);
            }

            foreach (Corner corner in _corners)
            {
                graphics.FillRectangle(corner.Brush, corner.Bounds);
            }
        }

        public void Reset()
        {
            _cache = Rectangle.Empty;
        }

        private void Reset(Control control)
        {
            // Half plus one makes the quadrants cover odd sizes: width 101 gives 51, so the
            // quadrants span x 0–51 and 51–102. Width 100 also gives 51 and reaches one pixel past
            // the edge.
            int width = control.Size.Width / 2 + 1;
            int height = control.Size.Height / 2 + 1;
            // The bounds are moved into the parent window's space by subtracting the parent's
            // position and adding the margin and the title and menu bar heights.
            Rectangle client = control.Bounds.OffsetEx(_margin - _mdiParent.Left, _titleBarHeight + _menuBarHeight - _mdiParent.Top);
            Rectangle corner = new Rectangle(Point.Empty, new Size(width, height));

            ClearCorners();

            // Each quadrant starts with BackColor; DetectColors then overwrites it with the
            // sampled pixel color.
            _corners.Add(new Corner(corner, client.LeftTop(), control.BackColor));
            _corners.Add(new Corner(corner.OffsetEx(width, 0), client.RightTop(), control.BackColor));
            _corners.Add(new Corner(corner.OffsetEx(0, height), client.LeftBottom(), control.BackColor));
            _corners.Add(new Corner(corner.OffsetEx(width, height), client.RightBottom(), control.BackColor));

            DetectColors();
            _cache = control.Bounds;
        }

        private void DetectColors()
        {
            // Pixels are read through a device context for the parent's window handle, so the
            // colors are whatever is currently drawn there.
            using (DeviceContext dc = new DeviceContext(_mdiParent.Handle))
            {
                using (Graphics g = Graphics.FromHdc(dc.GetHdc()))
                {
                    foreach (Corner corner in _corners)
                    {
                        int pixel = Gdi32.GetPixel(dc.Context, corner.Probe);
                        // GetPixel packs a COLORREF (0x00BBGGRR), not ARGB: it is unpacked as one,
                        // opaque.
                        var color = ColorTranslator.FromWin32(pixel);

                        corner.Brush.Color = color;
                    }
                }
            }
        }

        /// <summary>
        /// Each Corner's brush is disposed before the list is emptied, since the list is the only
        /// holder of those brushes.
        /// </summary>
        private void ClearCorners()
        {
            foreach (var corner in _corners)
            {
                corner.Dispose();
            }

            _corners.Clear();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _defaultBackgroundBrush?.Dispose();
                    ClearCorners();
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
