// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Draws a chart plainly: background and border, titles, legend, then either the pie series
    /// side by side or the other series in the XY diagram with its axes, grid lines and labels.
    /// Each point is handed to CustomDrawSeriesPoint before it is drawn with the options the
    /// handler leaves. Returns where each point was drawn.
    /// </summary>
    internal sealed class ChartPainter
    {
        private const int Gap = 6;
        private const int TickLength = 4;
        private const int MarkerSize = 8;
        private readonly ChartControl _chart;
        private readonly Graphics _graphics;
        private readonly Palette _palette;
        private readonly Brush _text;
        private readonly List<ChartHotSpot> _hotSpots = new List<ChartHotSpot>();

        public ChartPainter(ChartControl chart, Graphics graphics)
        {
            _chart = chart;
            _graphics = graphics;
            _palette = chart.Palette;
            _text = new SolidBrush(chart.ForeColor);
        }

        public List<ChartHotSpot> Draw(Rectangle bounds)
        {
            using (_text)
            using (var back = new SolidBrush(_chart.BackColor))
            {
                _graphics.FillRectangle(back, bounds);
                if (_chart.BorderOptions.Visibility != DefaultBoolean.False)
                {
                    _graphics.DrawRectangle(Pens.DarkGray, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                }

                var area = DrawTitles(Rectangle.Inflate(bounds, -Gap, -Gap));
                var series = _chart.Series.Where(s => s.Points.Count > 0).ToList();
                var pies = series.Where(s => s.View is PieSeriesView).ToList();
                var legendItems = pies.Count > 0
                    ? pies[0].Points.Select((p, i) => Tuple.Create(p.Argument, _palette.ColorAt(i)))
                    : _chart.Series.Select((s, i) => Tuple.Create(s.Name, _palette.ColorAt(i)));
                area = DrawLegend(area, legendItems.ToList());
                // Only pie, side-by-side bar and line views are drawn here; series with any other
                // view, such as area or point views, are silently left out, whereas DevExpress
                // draws its many other view types.
                if (pies.Count > 0)
                {
                    DrawPies(area, pies);
                }
                else if (series.Count > 0 && _chart.Diagram is XYDiagram diagram)
                {
                    DrawDiagram(area, diagram, series);
                }
            }

            return _hotSpots;
        }

        private Rectangle DrawTitles(Rectangle area)
        {
            // Every title is drawn in a fixed 12-point bold face of the chart's font family,
            // stacked at the top and centred, unlike DevExpress, where each title has its own Font
            // and its Dock and Alignment place it on any side.
            using (var font = new Font(_chart.Font.FontFamily, 12f, FontStyle.Bold))
            {
                foreach (var title in _chart.Titles.Where(t => t.Visibility != DefaultBoolean.False && !string.IsNullOrEmpty(t.Text)))
                {
                    var size = _graphics.MeasureString(title.Text, font);
                    _graphics.DrawString(title.Text, font, _text, area.X + (area.Width - size.Width) / 2, area.Y);
                    var height = (int)Math.Ceiling(size.Height) + Gap;
                    area = new Rectangle(area.X, area.Y + height, area.Width, area.Height - height);
                }
            }

            return area;
        }

        private Rectangle DrawLegend(Rectangle area, List<Tuple<string, Color>> items)
        {
            var legend = _chart.Legend;
            if (legend.Visibility == DefaultBoolean.False || items.Count == 0)
            {
                return area;
            }

            var widths = items.Select(item => legend.MarkerSize.Width + 4 + _graphics.MeasureString(item.Item1, legend.Font).Width).ToList();
            var row = Math.Max(legend.MarkerSize.Height, legend.Font.Height);
            // Any direction other than LeftToRight is stacked top to bottom here, whereas
            // DevExpress also lays out RightToLeft and BottomToTop in their own order. The legend
            // box is always put at the top right of the area, with no regard to the legend's
            // alignment settings as DevExpress has them.
            var inRow = legend.Direction == LegendDirection.LeftToRight;
            var width = legend.Padding.Left + (inRow ? widths.Sum() + (items.Count - 1) * Gap : widths.Max()) + legend.Padding.Right;
            var height = legend.Padding.Top + (inRow ? row : items.Count * row + (items.Count - 1) * legend.VerticalIndent) + legend.Padding.Bottom;
            var box = new RectangleF(area.Right - legend.Margins.Right - width, area.Y + legend.Margins.Top, width, height);
            _graphics.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width, box.Height);
            var x = box.X + legend.Padding.Left;
            var y = box.Y + legend.Padding.Top;
            for (var i = 0; i < items.Count; i++)
            {
                using (var marker = new SolidBrush(items[i].Item2))
                {
                    _graphics.FillRectangle(marker, x, y + (row - legend.MarkerSize.Height) / 2f, legend.MarkerSize.Width, legend.MarkerSize.Height);
                }

                _graphics.DrawString(items[i].Item1, legend.Font, _text, x + legend.MarkerSize.Width + 4, y + (row - legend.Font.Height) / 2f);
                if (inRow)
                {
                    x += widths[i] + Gap;
                }
                else
                {
                    y += row + legend.VerticalIndent;
                }
            }

            return new Rectangle(area.X, area.Y, Math.Max(0, (int)box.X - legend.Margins.Left - area.X), area.Height);
        }

        private void DrawPies(Rectangle area, List<Series> pies)
        {
            var cellWidth = area.Width / pies.Count;
            _graphics.SmoothingMode = SmoothingMode.AntiAlias;
            for (var i = 0; i < pies.Count; i++)
            {
                var diameter = Math.Min(cellWidth, area.Height) - 2 * Gap;
                if (diameter <= 0)
                {
                    return;
                }

                var pie = new Rectangle(area.X + i * cellWidth + (cellWidth - diameter) / 2, area.Y + (area.Height - diameter) / 2, diameter, diameter);
                var series = pies[i];
                var total = series.Points.Sum(p => Math.Max(0, p.Values[0]));
                var start = -90f;
                for (var j = 0; j < series.Points.Count; j++)
                {
                    var point = series.Points[j];
                    var sweep = total > 0 ? (float)(Math.Max(0, point.Values[0]) / total * 360) : 0f;
                    var options = new PieDrawOptions(_palette.ColorAt(j));
                    var label = RaiseCustomDraw(series, point, options);
                    if (sweep > 0)
                    {
                        var path = new GraphicsPath();
                        path.AddPie(pie, start, sweep);
                        using (var fill = new SolidBrush(options.Color))
                        {
                            _graphics.FillPath(fill, path);
                        }

                        _graphics.DrawPath(Pens.White, path);
                        _hotSpots.Add(new ChartHotSpot(series, point, path));
                        var middle = (start + sweep / 2) * Math.PI / 180;
                        var at = new PointF(pie.X + diameter / 2f + (float)(Math.Cos(middle) * diameter * 0.32), pie.Y + diameter / 2f + (float)(Math.Sin(middle) * diameter * 0.32));
                        DrawLabel(series, label, at, ContentAlignment.MiddleCenter);
                    }

                    start += sweep;
                }
            }
        }

        private void DrawDiagram(Rectangle area, XYDiagram diagram, List<Series> series)
        {
            var arguments = series.SelectMany(s => s.Points.Select(p => p.Argument)).Distinct().ToList();
            var scale = new ValueScale(diagram.AxisY, series.SelectMany(s => s.Points.Select(p => p.Values[0])).ToList());
            var valueLabels = scale.Ticks.Select(diagram.AxisY.Label.Format).ToList();
            var argumentLabels = arguments.Select(a => ArgumentLabel(diagram.AxisX, a)).ToList();
            var valueFont = diagram.AxisY.Label.Font;
            var argumentFont = diagram.AxisX.Label.Font;
            var valueWidth = valueLabels.Max(l => _graphics.MeasureString(l, valueFont).Width);
            var argumentWidth = argumentLabels.Select(l => l == null ? 0 : _graphics.MeasureString(l, argumentFont).Width).DefaultIfEmpty(0).Max();
            var angle = diagram.AxisX.Label.Angle * Math.PI / 180;
            var across = diagram.Rotated ? Math.Cos(angle) : Math.Sin(angle);
            var along = diagram.Rotated ? Math.Sin(angle) : Math.Cos(angle);
            var title = diagram.AxisX.Title.Visibility == DefaultBoolean.True && !string.IsNullOrEmpty(diagram.AxisX.Title.Text);

            // The argument axis takes the room of its labels and title on its side; the value axis'
            // end labels stick out half their size on the opposite side.
            var argumentSide = (diagram.AxisX.Label.Visible ? (int)(Math.Abs(across) * argumentWidth + Math.Abs(along) * argumentFont.Height) : 0) + Gap + (title ? _chart.Font.Height + Gap : 0);
            var opposite = diagram.Rotated ? (int)(valueWidth / 2) : valueFont.Height / 2;
            var far = diagram.AxisX.Alignment == AxisAlignment.Far;
            var pane = diagram.Rotated
                ? Rectangle.FromLTRB(area.X + (far ? opposite : argumentSide), area.Y + valueFont.Height / 2,
                    area.Right - (far ? argumentSide : opposite), area.Bottom - valueFont.Height - Gap)
                : Rectangle.FromLTRB(area.X + (int)valueWidth + Gap, area.Y + (far ? argumentSide : opposite),
                    area.Right - Gap, area.Bottom - (far ? opposite : argumentSide));
            if (pane.Width <= 0 || pane.Height <= 0)
            {
                return;
            }

            var axis = new DiagramAxes(pane, diagram.Rotated, far, scale, arguments.Count);
            DrawValueAxis(diagram, axis, scale, valueLabels);
            var tick = diagram.AxisX.Tickmarks.Visible ? TickLength : 0;
            for (var i = 0; i < arguments.Count; i++)
            {
                if (tick > 0)
                {
                    _graphics.DrawLine(Pens.Gray, axis.ArgumentTick(i, 0), axis.ArgumentTick(i, tick));
                }

                if (diagram.AxisX.Label.Visible)
                {
                    DrawArgumentLabel(argumentLabels[i], axis.ArgumentTick(i, tick + 2), diagram);
                }
            }

            if (title)
            {
                DrawAxisTitle(diagram.AxisX.Title.Text, area, axis);
            }

            if (diagram.DefaultPane.BorderVisible)
            {
                _graphics.DrawRectangle(Pens.DarkGray, pane);
            }

            DrawBars(series.Where(s => s.View is SideBySideBarSeriesView).ToList(), arguments, axis, scale);
            _graphics.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var line in series.Where(s => s.View is LineSeriesView))
            {
                DrawLine(line, arguments, axis);
            }
        }

        private void DrawValueAxis(XYDiagram diagram, DiagramAxes axis, ValueScale scale, List<string> labels)
        {
            var font = diagram.AxisY.Label.Font;
            var tick = diagram.AxisY.Tickmarks.Visible ? TickLength : 0;
            using (var grid = new Pen(diagram.AxisY.GridLines.Color))
            {
                for (var i = 0; i < scale.Ticks.Count; i++)
                {
                    var position = axis.Value(scale.Ticks[i]);
                    var size = _graphics.MeasureString(labels[i], font);
                    if (diagram.Rotated)
                    {
                        _graphics.DrawLine(grid, position, axis.Pane.Top, position, axis.Pane.Bottom);
                        if (tick > 0)
                        {
                            _graphics.DrawLine(Pens.Gray, position, axis.Pane.Bottom, position, axis.Pane.Bottom + tick);
                        }

                        _graphics.DrawString(labels[i], font, _text, position - size.Width / 2, axis.Pane.Bottom + tick + 2);
                    }
                    else
                    {
                        _graphics.DrawLine(grid, axis.Pane.Left, position, axis.Pane.Right, position);
                        if (tick > 0)
                        {
                            _graphics.DrawLine(Pens.Gray, axis.Pane.Left - tick, position, axis.Pane.Left, position);
                        }

                        _graphics.DrawString(labels[i], font, _text, axis.Pane.Left - tick - 2 - size.Width, position - size.Height / 2);
                    }
                }
            }

            var x = axis.Far && axis.Rotated ? axis.Pane.Right : axis.Pane.Left;
            var y = axis.Far && !axis.Rotated ? axis.Pane.Top : axis.Pane.Bottom;
            _graphics.DrawLine(Pens.Gray, x, axis.Pane.Top, x, axis.Pane.Bottom);
            _graphics.DrawLine(Pens.Gray, axis.Pane.Left, y, axis.Pane.Right, y);
        }

        /// <summary>
        /// An argument label starting or ending at its tick, turned by the axis label's angle: below
        /// or left of a near axis, above or right of a far one.
        /// </summary>
        private void DrawArgumentLabel(string text, PointF at, XYDiagram diagram)
        {
            if (text == null)
            {
                return;
            }

            var font = diagram.AxisX.Label.Font;
            var size = _graphics.MeasureString(text, font);
            var far = diagram.AxisX.Alignment == AxisAlignment.Far;
            var state = _graphics.Save();
            _graphics.TranslateTransform(at.X, at.Y);
            _graphics.RotateTransform(-diagram.AxisX.Label.Angle);
            var origin = diagram.AxisX.Label.Angle != 0 || diagram.Rotated
                ? new PointF(far ? 0 : -size.Width, -size.Height / 2)
                : new PointF(-size.Width / 2, far ? -size.Height : 0);
            _graphics.DrawString(text, font, _text, origin);
            _graphics.Restore(state);
        }

        /// <summary>The argument axis' title on the outer edge of its side, centred along the pane; upright beside a rotated diagram.</summary>
        private void DrawAxisTitle(string text, Rectangle area, DiagramAxes axis)
        {
            var size = _graphics.MeasureString(text, _chart.Font);
            var state = _graphics.Save();
            if (axis.Rotated)
            {
                _graphics.TranslateTransform(axis.Far ? area.Right - size.Height : area.X, axis.Pane.Y + (axis.Pane.Height + size.Width) / 2);
                _graphics.RotateTransform(-90);
            }
            else
            {
                _graphics.TranslateTransform(axis.Pane.X + (axis.Pane.Width - size.Width) / 2, axis.Far ? area.Y : area.Bottom - size.Height);
            }

            _graphics.DrawString(text, _chart.Font, _text, 0, 0);
            _graphics.Restore(state);
        }

        private void DrawBars(List<Series> bars, List<string> arguments, DiagramAxes axis, ValueScale scale)
        {
            // Each argument's group of bars always takes 70 percent of its slot in this stub,
            // while in DevExpress the view's BarWidth sets how wide the bars are.
            var group = axis.Slot * 0.7f;
            var distance = _chart.SideBySideBarDistanceFixed;
            var width = Math.Max(1f, (group - distance * (bars.Count - 1)) / bars.Count);
            for (var k = 0; k < bars.Count; k++)
            {
                var series = bars[k];
                var colour = _palette.ColorAt(_chart.Series.IndexOf(series));
                foreach (var point in series.Points)
                {
                    var offset = axis.SlotStart(arguments.IndexOf(point.Argument)) + (axis.Slot - group) / 2 + k * (width + distance);
                    var from = axis.Value(scale.Baseline);
                    var to = axis.Value(point.Values[0]);
                    var bar = axis.Rotated
                        ? new RectangleF(Math.Min(from, to), offset, Math.Abs(to - from), width)
                        : new RectangleF(offset, Math.Min(from, to), width, Math.Abs(to - from));
                    var options = new BarDrawOptions(colour);
                    var label = RaiseCustomDraw(series, point, options);
                    // A gradient always runs top to bottom over the bar in this stub, even on a
                    // rotated diagram, whereas DevExpress follows the gradient options'
                    // GradientMode.
                    using (var fill = options.FillStyle.Options is RectangleGradientFillOptions gradient && bar.Width > 0 && bar.Height > 0
                        ? new LinearGradientBrush(bar, options.Color, gradient.Color2, LinearGradientMode.Vertical)
                        : (Brush)new SolidBrush(options.Color))
                    {
                        _graphics.FillRectangle(fill, bar);
                    }

                    var path = new GraphicsPath();
                    path.AddRectangle(bar);
                    _hotSpots.Add(new ChartHotSpot(series, point, path));
                    DrawLabel(series, label, axis.Rotated ? new PointF(bar.Right + 2, bar.Y + bar.Height / 2) : new PointF(bar.X + bar.Width / 2, bar.Top - 2),
                        axis.Rotated ? ContentAlignment.MiddleLeft : ContentAlignment.BottomCenter);
                }
            }
        }

        private void DrawLine(Series series, List<string> arguments, DiagramAxes axis)
        {
            var colour = _palette.ColorAt(_chart.Series.IndexOf(series));
            var points = series.Points.Select(p => axis.Point(arguments.IndexOf(p.Argument), p.Values[0])).ToArray();
            if (points.Length > 1)
            {
                using (var pen = new Pen(colour, 2))
                {
                    _graphics.DrawLines(pen, points);
                }
            }

            for (var i = 0; i < points.Length; i++)
            {
                var options = new DrawOptions(colour);
                var label = RaiseCustomDraw(series, series.Points[i], options);
                var marker = new RectangleF(points[i].X - MarkerSize / 2f, points[i].Y - MarkerSize / 2f, MarkerSize, MarkerSize);
                if (((LineSeriesView)series.View).MarkerVisibility != DefaultBoolean.False)
                {
                    using (var fill = new SolidBrush(options.Color))
                    {
                        _graphics.FillEllipse(fill, marker);
                    }
                }

                var path = new GraphicsPath();
                path.AddRectangle(RectangleF.Inflate(marker, 2, 2));
                _hotSpots.Add(new ChartHotSpot(series, series.Points[i], path));
                DrawLabel(series, label, new PointF(points[i].X, marker.Top - 2), ContentAlignment.BottomCenter);
            }
        }

        private string RaiseCustomDraw(Series series, SeriesPoint point, DrawOptions options)
        {
            var e = new CustomDrawSeriesPointEventArgs(series, point, options, point.Values[0].ToString(CultureInfo.CurrentCulture));
            _chart.RaiseCustomDrawSeriesPoint(e);
            return e.LabelText;
        }

        /// <summary>A point's label, shown when its series' labels are visible, placed against the given point.</summary>
        private void DrawLabel(Series series, string text, PointF at, ContentAlignment alignment)
        {
            if (series.LabelsVisibility != DefaultBoolean.True || string.IsNullOrEmpty(text))
            {
                return;
            }

            var size = _graphics.MeasureString(text, _chart.Font);
            var x = alignment == ContentAlignment.MiddleLeft ? at.X : at.X - size.Width / 2;
            var y = alignment == ContentAlignment.BottomCenter ? at.Y - size.Height : at.Y - size.Height / 2;
            _graphics.DrawString(text, _chart.Font, _text, x, y);
        }

        private static string ArgumentLabel(Axis axis, string argument)
        {
            if (axis.CustomLabels.Count == 0)
            {
                return argument;
            }

            return axis.CustomLabels.FirstOrDefault(l => Convert.ToString(l.AxisValue, CultureInfo.CurrentCulture) == argument)?.Name;
        }
    }
}
