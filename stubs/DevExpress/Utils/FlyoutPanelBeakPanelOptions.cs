// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>How a flyout panel looks and closes while it is shown with a beak.</summary>
    public class FlyoutPanelBeakPanelOptions
    {
        public bool CloseOnOuterClick { get; set; }

        public BeakPanelBeakLocation BeakLocation { get; set; }

        public Color BackColor { get; set; }

        public Color BorderColor { get; set; }
    }
}
