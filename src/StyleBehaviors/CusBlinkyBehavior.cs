/*
 * Styles a CusBlinky. Its Store override adds the tip window's width, the icon width and the
 * UpdateLookAndFeel value to the state after the base pairs. On connect, it hands the component's
 * TipWindow to the injected behavior factory, so the nested window is given to CreateBehaviorType.
 */
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class CusBlinkyBehavior : StateComponentBehavior<CusBlinky>
    {
        /// <summary>
        /// Kept from the constructor and used only in Connect.
        /// </summary>
        private readonly IBehaviorFactory _behaviorFactory;
        
        public CusBlinkyBehavior(ISkinManager skinManager, 
            ISkinFactory skinFactory, 
            IBehaviorFactory behaviorFactory) 
            : base(skinManager, skinFactory)
        {
            _behaviorFactory = behaviorFactory;
        }

        protected override void Store(ComponentState<CusBlinky> state)
        {
            base.Store(state);
            // The width pair reads and writes through TipWindow, so TipWindow must be non-null
            // whenever this state is read or applied.
            state
                .Store(c => c.TipWindow.Width, (c, v) => c.TipWindow.Width = v)
                .Store(c => c.IconWidth, (c, v) => c.IconWidth = v)
                .Store(c => c.UpdateLookAndFeel, (c, v) => c.UpdateLookAndFeel = v);
        }

        public override void Connect(CusBlinky component)
        {
            base.Connect(component);
            // Runs after base.Connect. The value returned by CreateBehaviorType is not kept here.
            _behaviorFactory.CreateBehaviorType(component.TipWindow);
        }
    }
}
