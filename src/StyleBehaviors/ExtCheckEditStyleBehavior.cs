/*
 * Keeps an ExtCheckEdit's AutoHeight setting across skin changes: the value read when the
 * component is connected is written back each time the skin is applied.
 */
using DevExpress.XtraEditors;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    /// <summary>
    ///     Provides ExtCheckEdit Behavior
    /// </summary>
    public class ExtCheckEditStyleBehavior : BaseComponentBehavior<ExtCheckEdit>
    {
        private bool _originalAutoHeight;

        public ExtCheckEditStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
            : base(skinManager, skinFactory)
        {
        }

        public override void Connect(ExtCheckEdit component)
        {
            _originalAutoHeight = component.Properties.AutoHeight;
            base.Connect(component);
        }

        protected override void ApplySkin()
        {
            // AutoHeight is reset before base.ApplySkin runs, so the skin is applied on top of the
            // connect-time value.
            Parent.Properties.AutoHeight = _originalAutoHeight;
            base.ApplySkin();
        }
    }
}
