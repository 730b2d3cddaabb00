/*
 * Extends the shared tool strip item storage for drop-down buttons, adding the arrow flag, the
 * text and the drop-down's back color to the state the skin framework saves and writes back.
 */
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using System.Drawing;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors {
	/// <summary>
	/// Style Behavior for the StaToolStripDropDownButton
	/// </summary>
	public class StaToolStripDropDownButtonBehavior : SharedStaToolStripItemBehavior<StaToolStripDropDownButton> {
		public StaToolStripDropDownButtonBehavior(ISkinManager skinManager, ISkinFactory skinFactory, IBehaviorFactory behaviorFactory)
			: base(skinManager, skinFactory, behaviorFactory) {
		}		

		protected override void Store(ComponentState<StaToolStripDropDownButton> state) {
			// The shared item entries are registered first; the entries below add to them.
			base.Store(state);

			state.Store(
				c => c.ShowDropDownArrow,
				(c, v) => { c.ShowDropDownArrow = v; })
			.Store(
				c => c.Text,
				(c, v) => { c.Text = v; })
			.Store(
				c => c.DropDown.BackColor,
				(c, v) => { c.DropDown.BackColor = Color.Empty; });				
		}
	}
}
