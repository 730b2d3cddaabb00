// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Calendar;

namespace DevExpress.XtraScheduler.Drawing
{
    /// <summary>The painter of a date navigator: draws it with a DateNavigatorObjectPainter.</summary>
    public class DateNavigatorPainterBase : CalendarPainter
    {
        protected override CalendarObjectPainterBase GetCalendarPainter()
        {
            return new DateNavigatorObjectPainter();
        }
    }
}
