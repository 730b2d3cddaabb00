// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Calendar;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Gives the painters a calendar's parts are drawn with: the day cells' and the whole calendar's.</summary>
    public class CalendarPaintStyle
    {
        public CalendarPaintStyle(CalendarViewInfoBase viewInfo)
        {
            ViewInfo = viewInfo;
        }

        public CalendarViewInfoBase ViewInfo { get; }

        protected virtual CalendarCellPainter DayCellPainter => new CalendarCellPainter();

        protected virtual CalendarObjectPainter CalendarPainter => new CalendarObjectPainter();

        internal CalendarCellPainter GetDayCellPainter()
        {
            return DayCellPainter;
        }

        internal CalendarObjectPainter GetCalendarPainter()
        {
            return CalendarPainter;
        }
    }
}
