/*
 * Calculator popup view info that takes its button spacing from the owning
 * ExtCalculatorPopupForm's ButtonIndent; a ButtonIndent of zero keeps the base values.
 */
using System.Drawing;
using DevExpress.XtraEditors.Popup;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    internal class ExtPopupCalcEditFormViewInfo : PopupCalcEditFormViewInfo
    {
        public new ExtCalculatorPopupForm Form => base.Form as ExtCalculatorPopupForm;

        public ExtPopupCalcEditFormViewInfo(ExtCalculatorPopupForm form) : base(form)
        {
        }

        protected override void CalcContentRect(Rectangle bounds)
        {
            base.CalcContentRect(bounds);
            if (Form.ButtonIndent == 0)
                return;
            // The content rectangle moves by ButtonIndent minus one and keeps its size, so a
            // ButtonIndent of 5 shifts it 4 pixels right and 4 down.
            var indent = Form.ButtonIndent - 1;
            fContentRect = new Rectangle(fContentRect.X + indent, fContentRect.Y + indent, fContentRect.Width, fContentRect.Height);
        }

        public override int CalcBtnIndent => Form.ButtonIndent == 0 ? base.CalcBtnIndent : Form.ButtonIndent;

        public override int MemBtnIndent => Form.ButtonIndent == 0 ? base.MemBtnIndent : Form.ButtonIndent;
    }
}
