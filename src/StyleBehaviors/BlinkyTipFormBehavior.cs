/*
 * Applies skin styling to a BlinkyTipForm. On connect, it hooks the form's Paint event so the
 * component skin is updated from the form on every paint. Its Store override adds sixteen
 * getter/setter pairs to the state that the base class collects. These pairs cover the header and
 * text fonts and colours, the border, hover and gradient colours for the warning, info and error
 * looks, and the arrow path, corner radius, inner offset and text padding.
 */
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class BlinkyTipFormBehavior : StateComponentBehavior<BlinkyTipForm>
    {
        public BlinkyTipFormBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
        {
        }

        public override void Connect(BlinkyTipForm component)
        {
            base.Connect(component);

            // The skin update runs each time the form paints and receives the form itself, so the
            // skin sees whatever property values are current at that moment.
            component.Paint += (s, e) => ComponentSkin.Update(component);
        }

        protected override void Store(ComponentState<BlinkyTipForm> state)
        {
            // The base pairs are registered first and these follow. Each Store call returns the
            // state, which is what lets the calls chain.
            base.Store(state);
            state
                .Store(c => c.HeaderTextFont, (c, v) => c.HeaderTextFont = v)
                .Store(c => c.TextFont, (c, v) => c.TextFont = v)
                .Store(c => c.HeaderForeColor, (c, v) => c.HeaderForeColor = v)
                .Store(c => c.TextForeColor, (c, v) => c.TextForeColor = v)
                .Store(c => c.WarningBorderColor, (c, v) => c.WarningBorderColor = v)
                .Store(c => c.WarningHoverColor, (c, v) => c.WarningHoverColor = v)
                .Store(c => c.WarningBackgroundLinearColors, (c, v) => c.WarningBackgroundLinearColors = v)
                .Store(c => c.InfoBorderColor, (c, v) => c.InfoBorderColor = v)
                .Store(c => c.InfoHoverColor, (c, v) => c.InfoHoverColor = v)
                .Store(c => c.InfoBackgroundLinearColors, (c, v) => c.InfoBackgroundLinearColors = v)
                .Store(c => c.ErrorHoverColor, (c, v) => c.ErrorHoverColor = v)
                .Store(c => c.ErrorBackgroundLinearColors, (c, v) => c.ErrorBackgroundLinearColors = v)
                .Store(c => c.ArrowPath, (c, v) => c.ArrowPath = v)
                .Store(c => c.CornerRadius, (c, v) => c.CornerRadius = v)
                .Store(c => c.InsideRectOffset, (c, v) => c.InsideRectOffset = v)
                .Store(c => c.TextPadding, (c, v) => c.TextPadding = v);
        }

        protected override void RegisterBehaviors()
        {
            // No extra events are hooked here, because painting is already wired up in Connect.
            base.RegisterBehaviors();
        }
    }
}
