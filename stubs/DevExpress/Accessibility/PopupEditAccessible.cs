// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.Accessibility
{
    /// <summary>What accessibility tools see of an editor with a popup: a combo box.</summary>
    public class PopupEditAccessible : Control.ControlAccessibleObject
    {
        public PopupEditAccessible(PopupBaseEdit edit)
            : base(edit)
        {
        }

        public override AccessibleRole Role => AccessibleRole.ComboBox;
    }
}
