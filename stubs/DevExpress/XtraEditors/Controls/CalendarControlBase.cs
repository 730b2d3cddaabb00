// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// A calendar showing one month. It paints through its view info (CreateViewInfo) and
    /// painter (CreatePainter). A click on a day that is not disabled, Enter, or a footer button
    /// picks a value: DateTime takes the day and OnDateTimeCommit is called. The caption arrows
    /// and PageUp/PageDown move the month; the arrow keys move the date.
    /// </summary>
    public class CalendarControlBase : BaseStyleControl
    {
        private DateTime _dateTime = DateTime.Today;
        private DateTime _month;
        private BaseControlPainter _painter;

        public CalendarControlBase()
        {
            _month = FirstOfMonth(_dateTime);
            Size = CalcBestSize();
        }

        public CalendarAppearance CalendarAppearance { get; } = new CalendarAppearance();

        public virtual DateTime DateTime
        {
            get => _dateTime;
            set => SetDateTime(value);
        }

        public virtual DateTime MinValue { get; set; } = DateTime.MinValue;

        public virtual DateTime MaxValue { get; set; } = DateTime.MaxValue;

        public virtual DayOfWeek FirstDayOfWeek { get; set; } = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

        public new CalendarViewInfoBase ViewInfo => (CalendarViewInfoBase)base.ViewInfo;

        /// <summary>The footer as last calculated.</summary>
        public CalendarFooterViewInfo Footer => ViewInfo.Footer;

        /// <summary>Raised after OnDateTimeCommit, for the popup that shows the calendar.</summary>
        internal event EventHandler DateTimeCommit;

        /// <summary>Raised when a picked day has changed the selection, after OnDateTimeCommit.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>The value last picked: a date, or null for Clear.</summary>
        internal object CommittedValue { get; private set; }

        internal bool ShowClearButton { get; set; }

        internal virtual bool ShowFooter => false;

        /// <summary>The first day of the month shown.</summary>
        internal DateTime ShownMonth => _month;

        internal DateTime? HotDate { get; private set; }

        internal DateTime? PressedDate { get; private set; }

        internal BaseControlPainter Painter => _painter ?? (_painter = CreatePainter());

        public override Size CalcBestSize()
        {
            return ViewInfo.CalcBestSize();
        }

        protected override BaseStyleControlViewInfo CreateViewInfo()
        {
            return new CalendarViewInfo(this);
        }

        protected virtual BaseControlPainter CreatePainter()
        {
            return new CalendarPainter();
        }

        /// <summary>Called when the user picks a value.</summary>
        protected virtual void OnDateTimeCommit(object value)
        {
            CommittedValue = value;
            DateTimeCommit?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var cache = new GraphicsCache(e.Graphics))
            {
                ViewInfo.CalcViewInfo(e.Graphics);
                Painter.Draw(cache, ViewInfo);
            }

            base.OnPaint(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var hot = EnsureViewInfo().CellAt(e.Location)?.Date;
            if (hot != HotDate)
            {
                HotDate = hot;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            HotDate = null;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            var viewInfo = EnsureViewInfo();
            // Only the two arrows in the caption react here, so a click elsewhere on the caption
            // does nothing, whereas the DevExpress calendar switches to a year view when its
            // caption is clicked.
            if (viewInfo.PrevButtonBounds.Contains(e.Location))
            {
                ShowMonth(_month.AddMonths(-1));
            }
            else if (viewInfo.NextButtonBounds.Contains(e.Location))
            {
                ShowMonth(_month.AddMonths(1));
            }
            else if (viewInfo.Footer.TodayButtonBounds.Contains(e.Location))
            {
                Pick(DateTime.Today);
            }
            else if (viewInfo.Footer.ClearButtonBounds.Contains(e.Location))
            {
                OnDateTimeCommit(null);
            }
            else
            {
                var cell = viewInfo.CellAt(e.Location);
                if (cell != null && !cell.IsDisabled)
                {
                    PressedDate = cell.Date;
                    Invalidate();
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var pressed = PressedDate;
            PressedDate = null;
            if (pressed != null && EnsureViewInfo().CellAt(e.Location)?.Date == pressed)
            {
                Pick(pressed.Value);
            }

            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                ProcessKey(e);
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return (keyData & Keys.KeyCode) >= Keys.PageUp && (keyData & Keys.KeyCode) <= Keys.Down || base.IsInputKey(keyData);
        }

        /// <summary>Shows the date and its month, without picking it.</summary>
        internal void SetDateTime(DateTime value)
        {
            _dateTime = value;
            ShowMonth(value);
        }

        internal void ShowMonth(DateTime date)
        {
            var month = FirstOfMonth(date);
            if (month != _month)
            {
                _month = month;
                OnShownMonthChanged();
            }

            Invalidate();
        }

        /// <summary>Called when another month is shown.</summary>
        internal virtual void OnShownMonthChanged()
        {
        }

        internal void ProcessKey(KeyEventArgs e)
        {
            var date = _dateTime.Date;
            switch (e.KeyCode)
            {
                case Keys.Left: date = date.AddDays(-1); break;
                case Keys.Right: date = date.AddDays(1); break;
                case Keys.Up: date = date.AddDays(-7); break;
                case Keys.Down: date = date.AddDays(7); break;
                case Keys.PageUp: date = date.AddMonths(-1); break;
                case Keys.PageDown: date = date.AddMonths(1); break;
                case Keys.Enter:
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    Pick(date);
                    return;
                default:
                    return;
            }

            e.Handled = true;
            if (date >= MinValue.Date && date <= MaxValue.Date)
            {
                SetDateTime(date);
            }
        }

        private void Pick(DateTime date)
        {
            DateTime = date;
            OnDateTimeCommit(date);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private CalendarViewInfoBase EnsureViewInfo()
        {
            if (!ViewInfo.IsReady)
            {
                ViewInfo.CalcViewInfo(null);
            }

            return ViewInfo;
        }

        private static DateTime FirstOfMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }
    }
}
