// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>Draws a whole calendar from a CalendarControlObjectInfoArgs.</summary>
    public class CalendarObjectPainterBase : ObjectPainter
    {
    }
}
