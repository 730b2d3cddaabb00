// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>
    /// Draws a calendar: the month caption with its arrows, the weekday names and the separator
    /// under them (DrawWeekdaysAbbreviationSeparator), each day cell (DrawDayCell, through the
    /// paint style's cell painter) and the footer buttons.
    /// </summary>
    public class CalendarObjectPainter : CalendarObjectPainterBase
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            var info = (CalendarControlObjectInfoArgs)e;
            var viewInfo = info.ViewInfo;
            var font = info.Calendar.CalendarAppearance.DayCell.Font;
            var back = info.Calendar.CalendarAppearance.DayCell.GetBackColor(SystemColors.Window);
            info.Graphics.FillRectangle(info.Cache.GetSolidBrush(back), viewInfo.Bounds);

            var caption = info.Calendar.ShownMonth.ToString("MMMM yyyy", CultureInfo.CurrentCulture);
            TextRenderer.DrawText(info.Graphics, caption, font, viewInfo.CaptionBounds, SystemColors.ControlText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(info.Graphics, "<", font, viewInfo.PrevButtonBounds, SystemColors.ControlText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(info.Graphics, ">", font, viewInfo.NextButtonBounds, SystemColors.ControlText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);

            var names = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            for (var i = 0; i < viewInfo.WeekdayBounds.Length; i++)
            {
                var day = ((int)info.Calendar.FirstDayOfWeek + i) % 7;
                TextRenderer.DrawText(info.Graphics, names[day], font, viewInfo.WeekdayBounds[i], SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }

            DrawWeekdaysAbbreviationSeparator(info);
            foreach (var cell in viewInfo.DayCells)
            {
                DrawDayCell(info, cell);
            }

            var footer = viewInfo.Footer;
            if (footer.Visible)
            {
                DrawFooterButton(info, footer.TodayButtonBounds, "Today");
                if (footer.ShowClearButton)
                {
                    DrawFooterButton(info, footer.ClearButtonBounds, "Clear");
                }
            }
        }

        /// <summary>Draws a day cell through the paint style's day-cell painter.</summary>
        protected virtual void DrawDayCell(CalendarControlObjectInfoArgs info, CalendarCellViewInfo cell)
        {
            info.ViewInfo.PaintStyle.GetDayCellPainter().DrawObject(new CalendarCellObjectInfoArgs(info.Cache, cell, info.Calendar));
        }

        /// <summary>Draws the line under the weekday names.</summary>
        protected virtual void DrawWeekdaysAbbreviationSeparator(CalendarControlObjectInfoArgs e)
        {
            var line = e.ViewInfo.SeparatorBounds;
            e.Graphics.DrawLine(e.Cache.GetPen(SystemColors.ControlDark), line.Left, line.Top, line.Right, line.Top);
        }

        private static void DrawFooterButton(CalendarControlObjectInfoArgs info, Rectangle bounds, string text)
        {
            ControlPaint.DrawButton(info.Graphics, bounds, ButtonState.Normal);
            TextRenderer.DrawText(info.Graphics, text, info.Calendar.CalendarAppearance.DayCell.Font, bounds, SystemColors.ControlText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
