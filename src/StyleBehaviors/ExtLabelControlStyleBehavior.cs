/*
 * Records a label's auto-size mode, maximum size and a clone of its appearance so they can be
 * written back later. The appearance is cloned when stored and copied back with Assign, so the
 * stored copy is not changed by later edits to the live appearance.
 */
using DevExpress.Utils;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
	public class ExtLabelControlStyleBehavior : DevExpressBehavior<ExtLabelControl>
	{
		public ExtLabelControlStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
		{
		}

	    protected override void Store(ComponentState<ExtLabelControl> state)
	    {
	        base.Store(state);
			state
				.Store(c => c.AutoSizeMode, (c, v) => c.AutoSizeMode = v)
				.Store(c => c.MaximumSize, (c, v) => c.MaximumSize = v)
				.Store(c => c.Appearance.Clone<AppearanceObject>(), (c, v) => c.Appearance.Assign(v));
	    }
	}
}
