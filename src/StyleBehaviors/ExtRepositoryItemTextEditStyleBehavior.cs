/*
 * Gives a repository text-edit item the DevExpress skin name that matches the current Huxley skin,
 * and records its appearance for restoring. Connect remembers the item's own active skin name
 * before changing anything. Each skin change chooses the name again, so switching back to v1
 * returns the item to the name it started with.
 */
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtRepositoryItemTextEditStyleBehavior<TRepositoryItem> : StateComponentBehavior<TRepositoryItem>
        where TRepositoryItem:RepositoryItemTextEdit, ISupportLookAndFeel
    {

        /// <summary>
        /// Set only in Connect, so it holds the item's skin name from before this behavior changed
        /// it.
        /// </summary>
        protected string SkinName { get; set; }

        public ExtRepositoryItemTextEditStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
        {
        }

        public override void Connect(TRepositoryItem component)
        {
            SkinName = component.LookAndFeel.ActiveSkinName;
            SetSkinName(component);

            base.Connect(component);
        }

        protected override void ApplySkin()
        {
            SetSkinName(Parent);

            base.ApplySkin();
        }

        /// <summary>
        /// Only a clone of the appearance is stored here. This override does not call base.Store,
        /// so the base class adds no entries through it.
        /// </summary>
        protected override void Store(ComponentState<TRepositoryItem> state)
        {
            state
                .Store(c => c.Appearance.Clone<AppearanceObject>(), (c, v) => c.Appearance.AssignInternal(v));
        }

        /// <summary>
        /// Under v1 the remembered name is used; under any other skin the enum name itself becomes
        /// the DevExpress skin name, so v2 gives "v2".
        /// </summary>
        protected virtual void SetSkinName(TRepositoryItem component)
        {
            var skinName = SkinManager.CurrentSkin != HuxleySkin.v1 ? SkinManager.CurrentSkin.ToString() : SkinName;
            component.SetDevExpressSkinName(skinName);
        }
    }
}
