// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>The day-cell painter of the skin paint style; the plain skin draws as the plain painter.</summary>
    public class SkinCalendarCellPainter : CalendarCellPainter
    {
    }
}
