// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Drawing
{
    /// <summary>A link-like button of the filter panel with its look in each state.</summary>
    public class GridFilterPanelButtonInfoArgs : ObjectInfoArgs
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();

        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();

        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
    }
}
