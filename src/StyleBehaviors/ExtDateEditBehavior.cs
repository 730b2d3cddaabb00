using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Calendar;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    /// <summary>
    ///     Provides ExtDateEdit behavior.
    /// </summary>
    public class ExtDateEditBehavior : ExtTextEditStyleBehavior<ExtDateEdit>
    {
        private readonly IBehaviorFactory _behaviorFactory;
        private readonly ISkinConfiguration _skinConfiguration;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExtDateEditBehavior" /> class.
        /// </summary>
        /// <param name="skinManager">The skin manager.</param>
        /// <param name="skinFactory">The skin factory.</param>
        /// <param name="skinConfiguration">The skin configuration.</param>
        /// <param name="behaviorFactory">Behavior factory</param>
        public ExtDateEditBehavior(
            ISkinManager skinManager, ISkinFactory skinFactory, ISkinConfiguration skinConfiguration, IBehaviorFactory behaviorFactory)
            : base(skinManager, skinFactory)
        {
            _skinConfiguration = skinConfiguration;
            _behaviorFactory = behaviorFactory;
        }

        /// <summary>
        ///     Connects the specified component to this behavior.
        /// </summary>
        /// <param name="component">The component.</param>
        public override void Connect(ExtDateEdit component)
        {
            // Parent is set even when styling is skipped, so the behaviour always refers to its
            // control.
            Parent = component;

            var container = component.FindContainer();
            // Styles a control that has no container, or whose container's screen type the skin
            // configuration turns on.
            if (container == null || _skinConfiguration.IsScreenOn(container.GetType()))
            {
                base.Connect(component);
            }

            // Only named controls get a behaviour for their Properties repository item, whether or
            // not the control itself was styled.
            if (!string.IsNullOrEmpty(component.Name))
            {
                _behaviorFactory.CreateBehaviorType(component.Properties);
            }
        }

        #region Storable

        /// <summary>
        ///     Gets the state from component.
        /// </summary>
        /// <param name="state">The state.</param>
        protected override void Store(ComponentState<ExtDateEdit> state)
        {
            // Beyond the base state, the popup shadow flag and the drop-down back colour are saved
            // so a skin change can be undone.
            base.Store(state);
            state.Store(
                c => c.Properties.ShowPopupShadow,
                (c, v) => c.Properties.ShowPopupShadow = v)
                .Store(
                c => c.Properties.AppearanceDropDown.BackColor,
                (c, v) => c.Properties.AppearanceDropDown.BackColor = v);
        }

        #endregion
    }
}
