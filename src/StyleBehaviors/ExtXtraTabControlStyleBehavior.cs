/*
 * Records a tab control's appearance, as a clone restored with Assign, and its header indent, so
 * both can be written back after a skin has changed them.
 */
using DevExpress.Utils;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
	public class ExtXtraTabControlStyleBehavior : StateComponentBehavior<ExtXtraTabControl>
	{
		public ExtXtraTabControlStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
		{
		}

		protected override void Store(ComponentState<ExtXtraTabControl> state)
	    {
			state.Store(c => c.Appearance.Clone<AppearanceObject>(), (c, v) => c.Appearance.Assign(v)).
				Store(c => c.HeaderIndent, (c, v) => c.HeaderIndent = v);
	    }
	}
}
