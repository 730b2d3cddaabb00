// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Drawing
{
    /// <summary>
    /// Wraps a Graphics and keeps the brushes and pens made through it until it is disposed. The
    /// Graphics itself belongs to the caller and is not disposed.
    /// </summary>
    public class GraphicsCache : IDisposable
    {
        private readonly Dictionary<Color, SolidBrush> _brushes = new Dictionary<Color, SolidBrush>();
        private readonly Dictionary<Color, Pen> _pens = new Dictionary<Color, Pen>();
        private readonly List<IDisposable> _others = new List<IDisposable>();

        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }

        public GraphicsPaint Paint { get; } = new GraphicsPaint();

        public Brush GetSolidBrush(Color color)
        {
            if (!_brushes.TryGetValue(color, out var brush))
            {
                brush = new SolidBrush(color);
                _brushes[color] = brush;
            }

            return brush;
        }

        public Pen GetPen(Color color)
        {
            if (!_pens.TryGetValue(color, out var pen))
            {
                pen = new Pen(color);
                _pens[color] = pen;
            }

            return pen;
        }

        public Brush GetGradientBrush(Rectangle rect, Color color1, Color color2, LinearGradientMode mode)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return GetSolidBrush(color1);
            }

            var brush = new LinearGradientBrush(rect, color1, color2, mode);
            _others.Add(brush);
            return brush;
        }

        public void FillRectangle(Brush brush, Rectangle rect)
        {
            Graphics.FillRectangle(brush, rect);
        }

        public void DrawRectangle(Pen pen, Rectangle rect)
        {
            Graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
        }

        public void DrawString(string text, Font font, Brush brush, Rectangle rect, StringFormat format)
        {
            Graphics.DrawString(text, font, brush, rect, format);
        }

        public void Dispose()
        {
            foreach (var brush in _brushes.Values) brush.Dispose();
            foreach (var pen in _pens.Values) pen.Dispose();
            foreach (var other in _others) other.Dispose();
            _brushes.Clear();
            _pens.Clear();
            _others.Clear();
        }
    }
}
