// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The view info of a calendar control.</summary>
    public class CalendarViewInfo : CalendarViewInfoBase
    {
        public CalendarViewInfo(CalendarControlBase owner)
            : base(owner)
        {
        }
    }
}
