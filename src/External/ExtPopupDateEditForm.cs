/*
 * Date edit popup that creates an ExtPopupCalendarControl as its calendar and exposes the owner
 * and the calendar with their Ext types; either property is null if the base value is another
 * type.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtPopupDateEditForm : PopupDateEditForm
    {
        public new ExtDateEdit OwnerEdit => base.OwnerEdit as ExtDateEdit;
        public new ExtPopupCalendarControl Calendar => base.Calendar as ExtPopupCalendarControl;

        public ExtPopupDateEditForm(ExtDateEdit ownerEdit) : base(ownerEdit)
        {
        }
        
        protected override CalendarControl CreateCalendar()
        {
            return new ExtPopupCalendarControl();
        }
    }
}
