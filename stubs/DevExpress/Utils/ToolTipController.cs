// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;

namespace DevExpress.Utils
{
    /// <summary>
    /// Settings for the tool tips of the controls that use this controller.
    /// </summary>
    public class ToolTipController : Component
    {
        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }

        public bool ShowShadow { get; set; } = true;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public AppearanceObject AppearanceTitle { get; } = new AppearanceObject();
    }
}
