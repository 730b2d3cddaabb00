/*
 * Calendar object painter that leaves out the line under the weekday abbreviations when the
 * calendar is an ExtPopupCalendarControl with ShowWeekDaysSeperator off; any other calendar gets
 * the default separator.
 */
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    internal class ExtCalendarObjectPainter : CalendarObjectPainter
    {
        protected override void DrawWeekdaysAbbreviationSeparator(CalendarControlObjectInfoArgs e)
        {
            if (e.Calendar is ExtPopupCalendarControl calendar && !calendar.ShowWeekDaysSeperator)
            {
                return;
            }

            base.DrawWeekdaysAbbreviationSeparator(e);
        }
    }
}
