/*
 * Menu item behavior that adds the tag image and drop-down back color to the shared item state,
 * and accepts any StaToolStripItem.
 */
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using System.Drawing;
using VALNEVIK.Huxley.UI.Controls.Standard;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors {
	public class StaToolStripMenuItemBehavior<TStripItem> : SharedStaToolStripItemBehavior<TStripItem>, IComponentBehavior<StaToolStripItem>
		where TStripItem : StaToolStripItem {
		public StaToolStripMenuItemBehavior(ISkinManager skinManager, ISkinFactory skinFactory, IBehaviorFactory behaviorFactory)
			: base(skinManager, skinFactory, behaviorFactory) {
		}

		protected override void Store(ComponentState<TStripItem> state) {
			base.Store(state);

			// Clones the tag image only when one is set, since Clone on null would throw; Clone
			// returns object, hence the cast.
			state.Store(
				c => c.TagImage == null ? null : (Image)c.TagImage.Clone(),
				(c, v) => { c.TagImage = v; })
			.Store(
				c => c.DropDown.BackColor,
				(c, v) => { c.DropDown.BackColor = Color.Empty; });		
		}

		/// <summary>
		/// Casts with as, so an item that is not a TStripItem reaches base.Connect as null.
		/// </summary>
		public void Connect(StaToolStripItem component) { 
			base.Connect(component as TStripItem);
		}
	}
}
