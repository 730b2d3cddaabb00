// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// The popup of a date editor: a calendar (CreateCalendar) showing the editor's date. A day
    /// picked in it, Today or Clear in its footer, or Enter closes the popup with that value.
    /// </summary>
    public class PopupDateEditForm : PopupBaseForm
    {
        private object _result;

        public PopupDateEditForm(DateEdit ownerEdit)
            : base(ownerEdit)
        {
            Calendar = CreateCalendar();
            Calendar.Location = new Point(1, 1);
            Calendar.DateTimeCommit += (s, e) => OnCalendarCommit();
            Controls.Add(Calendar);
        }

        public new DateEdit OwnerEdit => (DateEdit)base.OwnerEdit;

        public CalendarControl Calendar { get; }

        public override object ResultValue => _result;

        protected virtual CalendarControl CreateCalendar()
        {
            return new PopupCalendarControl();
        }

        protected override Size CalcFormSizeCore()
        {
            var size = Calendar.CalcBestSize();
            return new Size(size.Width + 2, size.Height + 2);
        }

        protected override void LayoutContent(Rectangle content)
        {
            Calendar.Bounds = content;
        }

        internal override void OnBeforeShowPopup()
        {
            _result = OwnerEdit.EditValue;
            Calendar.ShowClearButton = OwnerEdit.Properties.ShowClear;
            Calendar.SetDateTime(OwnerEdit.EditValue is DateTime date && date != DateTime.MinValue ? date : DateTime.Today);
        }

        /// <summary>The arrows and page keys move the calendar's date; Enter picks it.</summary>
        internal override void ProcessKeyDown(KeyEventArgs e)
        {
            base.ProcessKeyDown(e);
            if (!e.Handled)
            {
                Calendar.ProcessKey(e);
            }
        }

        private void OnCalendarCommit()
        {
            _result = Calendar.CommittedValue;
            ClosePopup();
        }
    }
}
