/*
 * Styles a CusStatusStrip and its items. Store records getter and setter pairs for padding, fore
 * and back colors, font and renderer. RegisterBehaviors updates the skin again each time the
 * strip's company file type changes. Connect connects the strip through the base behavior first
 * and then asks the injected behavior factory to create a behavior for each item on the strip.
 */
using System.ComponentModel;
using VALNEVIK.Huxley.UI.Controls.CSMDIParent;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    /// <summary>
    ///     Provides CusStatusStrip behavior.
    /// </summary>
    public class CusStatusStripBehavior : StateComponentBehavior<CusStatusStrip>
    {
        private readonly IBehaviorFactory _behaviorFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="CusStatusStripBehavior" /> class.
        /// </summary>
        /// <param name="skinManager">The skin manager.</param>
        /// <param name="skinFactory">The skin factory.</param>
        /// <param name="behaviorFactory">The behavior factory.</param>
        public CusStatusStripBehavior(ISkinManager skinManager, ISkinFactory skinFactory, IBehaviorFactory behaviorFactory)
            : base(skinManager, skinFactory)
        {
            _behaviorFactory = behaviorFactory;
        }

        protected override void Store(ComponentState<CusStatusStrip> state)
        {
            base.Store(state);
            state.Store(c => c.Padding, (c, v) => c.Padding = v)
                 .Store(c => c.ForeColor, (c, v) => c.ForeColor = v)
                 .Store(c => c.BackColor, (c, v) => c.BackColor = c.StatusBarColor)
                 .Store(c => c.Font, (c, v) => c.Font = v)
                 .Store(c => c.Renderer, (c, v) => c.Renderer = v);
        }

        protected override void RegisterBehaviors()
        {
            base.RegisterBehaviors();
            var statusStrip = Parent;
            if (statusStrip != null)
            {
                // Removing the handler before adding it keeps a single subscription when
                // RegisterBehaviors runs more than once for the same strip.
                statusStrip.CompanyFileTypeChanged -= CusStatusStripCompanyFileTypeChanged;
                statusStrip.CompanyFileTypeChanged += CusStatusStripCompanyFileTypeChanged;
            }
        }

        private void CusStatusStripCompanyFileTypeChanged(object sender, System.EventArgs e)
        {
            ComponentSkin.Update(Parent);
        }

        public override void Connect(CusStatusStrip component)
        {
            base.Connect(component);
            foreach (var item in component.Items)
            {
                // Items are handled after base.Connect, so the strip itself is connected before
                // any item behaviors are created.
                _behaviorFactory.CreateBehaviorType(item as Component);
            }
        }
    }
}
