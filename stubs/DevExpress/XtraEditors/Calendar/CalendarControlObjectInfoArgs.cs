// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>What a calendar object painter draws: the calendar and its calculated view info.</summary>
    public class CalendarControlObjectInfoArgs : ObjectInfoArgs
    {
        public CalendarControlObjectInfoArgs(GraphicsCache cache, CalendarViewInfoBase viewInfo)
            : base(cache, viewInfo.Bounds, viewInfo.State)
        {
            ViewInfo = viewInfo;
        }

        public CalendarViewInfoBase ViewInfo { get; }

        public CalendarControlBase Calendar => ViewInfo.Calendar;
    }
}
