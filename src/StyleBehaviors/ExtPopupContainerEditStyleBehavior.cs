/*
 * Records a popup container edit's buttons so they can be rebuilt on restore, on top of the
 * text-edit state. When the state is stored, each button is copied into a new EditorButton from
 * its kind, caption, size, flags, image, shortcut, appearances, tooltip and tag. Restoring empties
 * the Buttons collection and adds the stored copies, so the editor ends with exactly the buttons
 * that existed when the state was stored.
 */
using System.Linq;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtPopupContainerEditStyleBehavior : ExtTextEditStyleBehavior<ExtPopupContainerEdit>
    {
        public ExtPopupContainerEditStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
        {
        }

        protected override void Store(ComponentState<ExtPopupContainerEdit> state)
        {
            base.Store(state);
            state.Store(c => c.Properties.Buttons.Cast<DevExpress.XtraEditors.Controls.EditorButton>().Select(x => new DevExpress.XtraEditors.Controls.EditorButton(x.Kind, x.Caption, x.Width, x.Enabled, x.Visible, x.IsLeft, x.ImageOptions.Location, x.ImageOptions.Image,
                        x.Shortcut, x.Appearance, x.AppearanceHovered, x.AppearancePressed, x.AppearanceDisabled, x.ToolTip, x.Tag, x.SuperTip, true)).ToArray(), (c, v) =>
                {
                    // Clearing first keeps the restore from adding a second copy of each button.
                    c.Properties.Buttons.Clear();
                    c.Properties.Buttons.AddRange(v);
                });
        }
    }
}
