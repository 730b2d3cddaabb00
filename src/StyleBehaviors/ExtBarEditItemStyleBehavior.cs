/*
 * Keeps an ExtBarEditItem skinned whenever its editor is shown, by handling ShownEditor and
 * passing both the item and the event arguments to the component skin.
 */
using DevExpress.XtraBars;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtBarEditItemStyleBehavior : BaseComponentBehavior<ExtBarEditItem>
    {
        public ExtBarEditItemStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
        {
        }

        protected override void RegisterBehaviors()
        {
            // The handler is removed before it is added, so a repeated RegisterBehaviors call
            // still leaves a single subscription.
            Parent.ShownEditor -= EditItemShownEditor;
            Parent.ShownEditor += EditItemShownEditor;
        }

        private void EditItemShownEditor(object sender, ItemClickEventArgs e) => ComponentSkin.Update(Parent, e);
    }
}
