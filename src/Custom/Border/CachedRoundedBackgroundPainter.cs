/*
 * Fills a rectangle with a background color in the rounded shape from a Border's Radius,
 * antialiased, using a brush from a BrushCache for that color.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using VALNEVIK.Huxley.UI.Controls.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Border
{
    public class CachedRoundedBackgroundPainter : IDisposable
    {
        private bool _disposed;
        private readonly BrushCache _brushes;
        private GraphicsPath _borderPath;

        public Border Border { get; set; }

        public CachedRoundedBackgroundPainter()
        {
            _brushes = new BrushCache();
        }

        public CachedRoundedBackgroundPainter(Border border) : this()
        {
            Border = border;
        }

        /// <summary>
        /// Nothing is drawn while Border is null. The path is rebuilt on every call and the
        /// previous one disposed first, so only the latest path stays alive until Dispose.
        /// </summary>
        public void Paint(Graphics graphics, Rectangle rect, Color background)
        {
            if (Border != null)
            {
                _borderPath?.Dispose();
                _borderPath = Border.Radius.GetPath(rect);

                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.FillPath(_brushes.GetSolidBrush(background), _borderPath);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _borderPath?.Dispose();
                    _brushes.Dispose();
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
