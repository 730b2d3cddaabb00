/*
 * Calculator button that carries a ButtonClass value and swaps in ExtSimpleButtonViewInfo, so its
 * layout and drawing go through the extended simple-button view info.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using VALNEVIK.Huxley.UI.Controls.External.Button;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtCalculatorButton : CalculatorButton, IButtonClass
    {
        protected override BaseStyleControlViewInfo CreateViewInfo()
        {
            return new ExtSimpleButtonViewInfo(this);
        }
        
        public ButtonClass ButtonClass { get; set; }
    }
}
