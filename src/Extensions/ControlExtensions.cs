/*
 * Control lookup helpers: find a named ExtSimpleButton among a grid lookup popup form's direct
 * children, find a named control of a given type anywhere beneath a control, and walk up the
 * parents to the nearest IViewContainer.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Popup;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;

namespace VALNEVIK.Huxley.UI.Controls.Extensions
{
    public static class ControlExtensions
    {
        public static bool TryGetButtonByName(this PopupGridLookUpEditForm grdForm, string name, out ExtSimpleButton button)
        {
            button = grdForm.Controls
                        .Cast<Control>()
                        .OfType<ExtSimpleButton>()
                        .FirstOrDefault(control => control.Name.Equals(name));

            return button != null;

        }

        public static bool TryFindControl<T>(this Control control, string controlName, out T result) where T : Control
        {
            // Only the first control with the name is tested; if it is not a T, result is null
            // even when a later match is.
            result = control.Controls
                            .Find(controlName, true)
                            .FirstOrDefault() as T;

            return result != null;
        }

        public static IViewContainer FindContainer(this Control control)
        {
            IViewContainer container;

            // The control itself is never tested; null is returned when no ancestor implements
            // IViewContainer.
            while ((container = control.Parent as IViewContainer) == null && control.Parent != null)
            {
                control = control.Parent;
            }

            return container;
        }
    }
}
