/*
 * Paints a control's background and border along the rounded outline from the border's Radius, and
 * clips the control's Region to that outline. The outline and the inner path are built in
 * Reset(Control) and reused while the ClientRectangle stays the same. The public Reset() clears
 * the cached rectangle so the next Paint rebuilds them. Pen width is fixed at construction, while
 * pen and background colors are read again on each Paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Border
{
    public class CachedControlBorderPainter : IPainter, IDisposable
    {
        private bool _disposed;
        private readonly Border _border;
        private readonly Color _backColor;
        private readonly Pen _borderPen;
        private SolidBrush _backgroundBrush;
        private Rectangle _cached;
        private GraphicsPath _borderPath;

        public CachedControlBorderPainter(Border border) : this(border, Color.Empty)
        {
        }

        public CachedControlBorderPainter(Border border, Color backColor)
        {
            _border = border;
            _backColor = backColor;
            // backColor only seeds the brush; Paint replaces its color with control.BackColor
            // every time.
            _backgroundBrush = new SolidBrush(_backColor);

            // Width is read once here, so later changes to the border's Width do not reach the
            // pen. Outset alignment puts the stroke on the outer side of the path.
            _borderPen = new Pen(_border.Color, _border.Width + 1)
            {
                Alignment = PenAlignment.Outset
            };
        }

        public void Paint(Control control, Graphics graphics)
        {
            if (_border == null || _disposed)
            {
                return;
            }

            // _cached starts as Rectangle.Empty, so the first Paint on a non-empty client area
            // builds the paths.
            if (_cached != control.ClientRectangle)
            {
                Reset(control);
            }

            _borderPen.Color = _border.Color;
            _backgroundBrush.Color = control.BackColor;

            graphics.FillPath(_backgroundBrush, _borderPath);

            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.DrawPath(_borderPen, _borderPath);
        }

        public void Reset()
        {
            _cached = Rectangle.Empty;
        }

        private void Reset(Control control)
        {
            Rectangle client = control.ClientRectangle;
            // For example, client 0,0,100,50 gives region -1,-1,101,51. With Width 2, the inflated
            // path bounds become 1,1,97,47, inset by the border width on every side.
            RectangleF region = new RectangleF
            {
                X = client.X - 1,
                Y = client.Y - 1,
                Width = client.Width + 1,
                Height = client.Height + 1
            };

            RectangleF pathBounds = region;
            pathBounds.Inflate(-_border.Width, -_border.Width);

            // The outline path is only needed to build the Region and is disposed right after; the
            // inner path is kept for painting.
            using (GraphicsPath outline = _border.Radius.GetPath(region))
            {
                control.Region = new Region(outline);
            }

            // The previous inner path is released before being replaced, so one path is alive at a
            // time.
            _borderPath?.Dispose();
            _borderPath = _border.Radius.GetPath(pathBounds);

            _cached = client;
        }

        /// <summary>
        /// Once disposed, Paint returns without drawing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _borderPath?.Dispose();
                    _borderPen.Dispose();
                    _backgroundBrush.Dispose();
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
