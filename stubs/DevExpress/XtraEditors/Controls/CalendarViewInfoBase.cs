// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// The calculated calendar for one paint: the caption with its arrows, the weekday names, six
    /// weeks of day cells from the first day of the week on or before the first of the month, and
    /// the footer. The paint style (CreatePaintStyle) is made on first use.
    /// </summary>
    public class CalendarViewInfoBase : BaseStyleControlViewInfo
    {
        private CalendarPaintStyle _paintStyle;

        public CalendarViewInfoBase(CalendarControlBase owner)
            : base(owner)
        {
            Calendar = owner;
        }

        public CalendarControlBase Calendar { get; }

        public CalendarFooterViewInfo Footer { get; } = new CalendarFooterViewInfo();

        public List<CalendarCellViewInfo> DayCells { get; } = new List<CalendarCellViewInfo>();

        internal CalendarPaintStyle PaintStyle => _paintStyle ?? (_paintStyle = CreatePaintStyle());

        internal Rectangle CaptionBounds { get; private set; }

        internal Rectangle PrevButtonBounds { get; private set; }

        internal Rectangle NextButtonBounds { get; private set; }

        internal Rectangle[] WeekdayBounds { get; } = new Rectangle[7];

        internal Rectangle SeparatorBounds { get; private set; }

        internal bool IsReady { get; private set; }

        protected virtual CalendarPaintStyle CreatePaintStyle()
        {
            return LookAndFeel.ActiveLookAndFeel.Style == LookAndFeelStyle.Skin ? new CalendarPaintStyleSkin(this) : new CalendarPaintStyle(this);
        }

        public override void CalcViewInfo(Graphics g)
        {
            base.CalcViewInfo(g);
            var metrics = new Metrics(Calendar);
            var x = Math.Max(0, (Bounds.Width - 7 * metrics.Cell.Width) / 2);
            CaptionBounds = new Rectangle(0, 0, Bounds.Width, metrics.Caption);
            PrevButtonBounds = new Rectangle(2, 0, metrics.Caption, metrics.Caption);
            NextButtonBounds = new Rectangle(Bounds.Width - metrics.Caption - 2, 0, metrics.Caption, metrics.Caption);
            for (var i = 0; i < 7; i++)
            {
                WeekdayBounds[i] = new Rectangle(x + i * metrics.Cell.Width, metrics.Caption, metrics.Cell.Width, metrics.Weekdays);
            }

            SeparatorBounds = new Rectangle(x, metrics.Caption + metrics.Weekdays, 7 * metrics.Cell.Width, 1);
            DayCells.Clear();
            var month = Calendar.ShownMonth;
            var first = month.AddDays(-(((int)month.DayOfWeek - (int)Calendar.FirstDayOfWeek + 7) % 7));
            var top = SeparatorBounds.Bottom + 2;
            // Always lays out exactly one month of six weeks, 42 cells, with no week numbers,
            // whereas the DevExpress calendar can also show week numbers.
            for (var i = 0; i < 42; i++)
            {
                var date = first.AddDays(i);
                var bounds = new Rectangle(x + i % 7 * metrics.Cell.Width, top + i / 7 * metrics.Cell.Height, metrics.Cell.Width, metrics.Cell.Height);
                var cell = new CalendarCellViewInfo(date, bounds)
                {
                    Today = date == DateTime.Today,
                    Selected = date == Calendar.DateTime.Date,
                    IsActive = date.Month == month.Month,
                    IsHighlighted = date == Calendar.HotDate,
                    IsPressed = date == Calendar.PressedDate,
                    IsDisabled = date < Calendar.MinValue.Date || date > Calendar.MaxValue.Date
                };
                cell.Appearance = Calendar.CalendarAppearance.GetCellAppearance(cell);
                DayCells.Add(cell);
            }

            var footerTop = top + 6 * metrics.Cell.Height + 2;
            Footer.Visible = Calendar.ShowFooter;
            Footer.ShowClearButton = Calendar.ShowClearButton;
            Footer.Bounds = Footer.Visible ? new Rectangle(0, footerTop, Bounds.Width, metrics.Footer) : Rectangle.Empty;
            Footer.TodayButtonBounds = Footer.Visible ? new Rectangle(x, footerTop + 3, 60, metrics.Footer - 6) : Rectangle.Empty;
            Footer.ClearButtonBounds = Footer.Visible && Footer.ShowClearButton
                ? new Rectangle(x + 7 * metrics.Cell.Width - 60, footerTop + 3, 60, metrics.Footer - 6) : Rectangle.Empty;
            IsReady = true;
        }

        /// <summary>The size the whole calendar needs.</summary>
        internal Size CalcBestSize()
        {
            var metrics = new Metrics(Calendar);
            var height = metrics.Caption + metrics.Weekdays + 3 + 6 * metrics.Cell.Height + 2 + (Calendar.ShowFooter ? metrics.Footer : 0);
            return new Size(7 * metrics.Cell.Width + 8, height);
        }

        /// <summary>The day cell at the point, or null.</summary>
        internal CalendarCellViewInfo CellAt(Point point)
        {
            return DayCells.Find(cell => cell.Bounds.Contains(point));
        }

        private struct Metrics
        {
            public Metrics(CalendarControlBase calendar)
            {
                var font = calendar.CalendarAppearance.DayCell.Font;
                var text = TextRenderer.MeasureText("30", font);
                Cell = new Size(Math.Max(26, text.Width + 10), text.Height + 8);
                Caption = text.Height + 10;
                Weekdays = text.Height + 4;
                Footer = text.Height + 14;
            }

            public Size Cell;
            public int Caption;
            public int Weekdays;
            public int Footer;
        }
    }
}
