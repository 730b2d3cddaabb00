/*
 * Styles an ExtCalculatorControl. The text edit skin is applied only when the control has no
 * container or when the skin configuration reports its container's type as switched on.
 * Independently of that check, a control with a non-empty name also gets a behavior for its
 * repository Properties from the behavior factory.
 */
using DevExpress.Utils;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    /// <summary>
    /// Provides ExtCalculator behavior.
    /// </summary>
    public class ExtCalculatorControlStyleBehavior : ExtTextEditStyleBehavior<ExtCalculatorControl>
    {
        private readonly ISkinConfiguration _skinConfiguration;
        private readonly IBehaviorFactory _behaviorFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtCalculatorControlStyleBehavior" /> class.
        /// </summary>
        /// <param name="skinManager">The skin manager.</param>
        /// <param name="skinFactory">The skin factory.</param>
        /// <param name="skinConfiguration">The skin configuration.</param>
        /// <param name="behaviorFactory">The behavior factory.</param>
        public ExtCalculatorControlStyleBehavior(
            ISkinManager skinManager, ISkinFactory skinFactory, ISkinConfiguration skinConfiguration, IBehaviorFactory behaviorFactory)
            : base(skinManager, skinFactory)
        {
            _skinConfiguration = skinConfiguration;
            _behaviorFactory = behaviorFactory;
        }

        public override void Connect(ExtCalculatorControl component)
        {
            // Parent is set before the container check, so it is assigned even when base.Connect
            // is skipped.
            Parent = component;

            var container = component.FindContainer();
            if (container == null || _skinConfiguration.IsScreenOn(container.GetType()))
            {
                base.Connect(component);
            }

            // Controls with a null or empty name get no Properties behavior, whether or not the
            // skin was applied.
            if (!string.IsNullOrEmpty(component.Name))
            {
                _behaviorFactory.CreateBehaviorType(component.Properties);
            }
        }
    }
}
