// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A numeric editor whose popup is a calculator: it starts from the editor's value, and the
    /// result becomes the value when the popup closes (Enter, or ClosePopup). Its value starts at
    /// 0; the wheel and Up/Down step it by one (OnSpin).
    /// </summary>
    public class CalcEdit : PopupBaseEdit
    {
        public CalcEdit()
        {
            EditValue = 0m;
        }

        public new RepositoryItemCalcEdit Properties => (RepositoryItemCalcEdit)base.Properties;

        public override string EditorTypeName => "CalcEdit";

        /// <summary>The value as a number; 0 when there is none.</summary>
        public decimal Value
        {
            get => EditValue == null || EditValue is DBNull ? 0m : Convert.ToDecimal(EditValue);
            set => EditValue = value;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemCalcEdit();
        }

        protected override PopupBaseForm CreatePopupForm()
        {
            return new PopupCalcEditForm(this);
        }

        protected override void OnSpin(SpinEventArgs e)
        {
            base.OnSpin(e);
            if (!e.Handled && !ReadOnly)
            {
                Value += e.IsSpinUp ? 1 : -1;
                e.Handled = true;
            }
        }
    }
}
