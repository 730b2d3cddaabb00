// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>The paint style of a calendar under a skin look-and-feel.</summary>
    public class CalendarPaintStyleSkin : CalendarPaintStyle
    {
        public CalendarPaintStyleSkin(CalendarViewInfoBase viewInfo)
            : base(viewInfo)
        {
        }

        protected override CalendarCellPainter DayCellPainter => new SkinCalendarCellPainter();
    }
}
