// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The calendar of a date editor's popup: with a Today (and Clear) footer, and never focused.</summary>
    public class PopupCalendarControl : CalendarControl
    {
        public PopupCalendarControl()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        internal override bool ShowFooter => true;
    }
}
