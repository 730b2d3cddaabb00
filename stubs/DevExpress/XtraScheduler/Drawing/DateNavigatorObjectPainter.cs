// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraEditors.Calendar;

namespace DevExpress.XtraScheduler.Drawing
{
    /// <summary>Draws a date navigator; each day cell is offered to the navigator's CustomDrawDayNumberCell first.</summary>
    public class DateNavigatorObjectPainter : CalendarObjectPainter
    {
        protected override void DrawDayCell(CalendarControlObjectInfoArgs info, CalendarCellViewInfo cell)
        {
            if (info.Calendar is DateNavigator navigator)
            {
                var e = new CustomDrawDayNumberCellEventArgs(info.Cache, cell, null);
                navigator.RaiseCustomDrawDayNumberCell(e);
                if (e.Handled)
                {
                    return;
                }
            }

            base.DrawDayCell(info, cell);
        }
    }
}
