/*
 * Connects StaFlowLayoutPanel to the skin framework by passing the skin manager and factory to
 * BaseComponentBehavior, adding nothing else.
 */
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.Standard {
    public class StaFlowLayoutPanelStyleBehavior : BaseComponentBehavior<StaFlowLayoutPanel> {
        public StaFlowLayoutPanelStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager,
            skinFactory) { }
    }
}
