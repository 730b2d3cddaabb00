/*
 * Control-level calendar painter that returns a new ExtCalendarObjectPainter, so the weekday
 * separator setting is honoured when the calendar is drawn.
 */
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    internal class ExtCalendarPainter : CalendarPainter
    {
        protected override CalendarObjectPainterBase GetCalendarPainter()
        {
            return new ExtCalendarObjectPainter();
        }
    }
}
