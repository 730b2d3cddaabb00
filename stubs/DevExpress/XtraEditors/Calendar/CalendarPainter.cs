// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>The painter of a calendar control: draws it with the object painter of GetCalendarPainter.</summary>
    public class CalendarPainter : BaseControlPainter
    {
        /// <summary>The object painter the calendar is drawn with; null for the one of the paint style.</summary>
        protected virtual CalendarObjectPainterBase GetCalendarPainter()
        {
            return null;
        }

        internal override void Draw(GraphicsCache cache, BaseStyleControlViewInfo viewInfo)
        {
            var calendarViewInfo = (CalendarViewInfoBase)viewInfo;
            var painter = GetCalendarPainter() ?? calendarViewInfo.PaintStyle.GetCalendarPainter();
            painter.DrawObject(new CalendarControlObjectInfoArgs(cache, calendarViewInfo));
        }
    }
}
