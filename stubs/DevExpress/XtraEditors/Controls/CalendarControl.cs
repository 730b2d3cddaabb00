// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A month calendar; a click on a day picks it.</summary>
    public class CalendarControl : CalendarControlBase
    {
    }
}
