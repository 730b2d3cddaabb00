/*
 * Hands out reusable GDI+ brushes, creating each on its first request and returning the same
 * instance for later requests with the same key. The cache owns every brush it returns, so callers
 * use them without disposing them. Dispose frees them all and empties both dictionaries, after
 * which new requests create fresh brushes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VALNEVIK.Huxley.UI.Controls.Utilities
{
    public class BrushCache
        : IDisposable
    {
        private readonly Dictionary<Color, SolidBrush> _solidBrushCache = new Dictionary<Color, SolidBrush>();
        private readonly Dictionary<Tuple<Color, Color, RectangleF>, LinearGradientBrush> _gradientBrushCache = new Dictionary<Tuple<Color, Color, RectangleF>, LinearGradientBrush>();

        public SolidBrush GetSolidBrush(Color color)
        {
            SolidBrush brush;
            if (_solidBrushCache.TryGetValue(color, out brush))
            {
                return brush;
            }
            brush = new SolidBrush(color);
            _solidBrushCache[color] = brush;
            return brush;
        }

        public LinearGradientBrush GetGradientBrush(Color startColor, Color endColor, RectangleF rectangle)
        {
            // The rectangle is part of the key because a gradient brush is tied to its bounds: the
            // same colours over a 20-pixel-high and a 21-pixel-high rectangle give two separate
            // cached brushes.
            var key = Tuple.Create(startColor, endColor, rectangle);
            LinearGradientBrush brush;
            if (_gradientBrushCache.TryGetValue(key, out brush))
            {
                return brush;
            }
            // Vertical mode places startColor at the top edge and endColor at the bottom.
            brush = new LinearGradientBrush(rectangle, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical)
            {
                LinearColors = new[]
                {
                    startColor,
                    endColor
                }
            };
            _gradientBrushCache[key] = brush;
            return brush;
        }

        public void Dispose()
        {
            foreach (var brush in _solidBrushCache.Values)
            {
                brush?.Dispose();
            }

            foreach (var brush in _gradientBrushCache.Values)
            {
                brush?.Dispose();
            }

            _solidBrushCache.Clear();
            _gradientBrushCache.Clear();
        }
    }
}
