using System.Windows.Forms;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The host of a view: the application hands it in as the form or control that holds the
    /// library's controls. Editors find it through their parents to show a validation message
    /// ("blinky") beside themselves and to clear it again.
    /// </summary>
    public interface IViewContainer
    {
        IController Controller { get; }

        void SetBlinkyMessage(Control control, string message, Severity severity = Severity.Error);

        void ClearBlinky(Control control);

        /// <summary>Asks the host to act on the view's data, e.g. to load a list again.</summary>
        void InvokeUIRefresh(UINotificationArgs args);
    }
}
