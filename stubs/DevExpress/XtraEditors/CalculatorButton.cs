// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A button of the calculator popup; it never takes the focus from the editor.</summary>
    public class CalculatorButton : SimpleButton
    {
        public CalculatorButton()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        public CalcButtonType ButtonType { get; internal set; }
    }
}
