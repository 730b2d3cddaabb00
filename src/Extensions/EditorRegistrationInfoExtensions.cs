/*
 * Registers two custom DevExpress editors, a date edit and a calculator, with an
 * EditorRegistrationInfo so they can be created by name. Each EditorClassInfo ties the name to the
 * editor type and repository item type. It also supplies the view-info type, painter, image index
 * and accessibility type, reusing the stock date-edit and calc-edit view info and the button-edit
 * painter.
 */
using DevExpress.Accessibility;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;

namespace VALNEVIK.Huxley.UI.Controls.Extensions
{
    public static class EditorRegistrationInfoExtensions
    {
        public static void RegisterExtDateEdit(this EditorRegistrationInfo register)
        {
            register.Editors.Add(new EditorClassInfo(
                    "ExtDateEdit",
                    typeof(External.ExtDateEdit),
                    typeof(External.RepositoryItemExtDateEdit),
                    typeof(DateEditViewInfo),
                    new ButtonEditPainter(),
                    true,
                    EditImageIndexes.DateEdit,
                    typeof(PopupEditAccessible)));
        }

        public static void RegisterExtCalculator(this EditorRegistrationInfo register)
        {
            register.Editors.Add(new EditorClassInfo(
                    "ExtCalculatorControl",
                    typeof(External.ExtCalculatorControl),
                    typeof(External.ExtRepositoryItemCalcEdit),
                    typeof(CalcEditViewInfo),                    
                    new ButtonEditPainter(),
                    true,
                    EditImageIndexes.SearchEditItem,
                    typeof(PopupEditAccessible)));
        }
    }
}
