/*
 * Calculator popup whose owner can set the button size, the button indent and a size delta for the
 * whole form, and which closes itself when Exit is pressed. When the skin manager is enabled, it
 * builds ExtCalculatorButton buttons and an ExtPopupCalcEditFormViewInfo that reads ButtonIndent
 * back from this form. When it is disabled, the stock buttons and view info are used.
 */
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.ViewInfo;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtCalculatorPopupForm : PopupCalcEditForm
    {
        public new ExtCalculatorControl OwnerEdit => base.OwnerEdit as ExtCalculatorControl;

        public ExtCalculatorPopupForm(ExtCalculatorControl ownerEdit) : base(ownerEdit)
        {
        }

        protected override void ProcessButtonClick(CalculatorButton btn)
        {
            base.ProcessButtonClick(btn);

            // Base processing runs first, so Exit's normal effect is applied before the popup
            // closes.
            if (btn.ButtonType == CalcButtonType.Exit)
            {
                ClosePopup();
            }
        }

        public Size? ButtonSize { get; set; }
        public int ButtonIndent { get; set; }

        protected override Size BestButtonSize => ButtonSize ?? base.BestButtonSize;

        public int DeltaSize { get; set; }

        protected override Size CalcFormSizeCore()
        {
            // DeltaSize is added to both dimensions; a 200x150 base size with DeltaSize 10 becomes
            // 210x160, and a negative value shrinks the form.
            if (DeltaSize == 0)
                return base.CalcFormSizeCore();
            var size = base.CalcFormSizeCore();
            size.Height += DeltaSize;
            size.Width += DeltaSize;
            return size;
        }

        protected override CalculatorButton CreateCalcButton()
        {
            if (!HuxleySkinManager.Instance.IsEnabled)
            {
                return base.CreateCalcButton();
            }

            return new ExtCalculatorButton();
        }

        protected override PopupBaseFormViewInfo CreateViewInfo()
        {
            if (!HuxleySkinManager.Instance.IsEnabled)
            {
                return base.CreateViewInfo();
            }

            return new ExtPopupCalcEditFormViewInfo(this);
        }
    }
}
