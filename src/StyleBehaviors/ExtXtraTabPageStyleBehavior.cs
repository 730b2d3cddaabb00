/*
 * Records a tab page's header appearance, as a clone restored with Assign, and only the fore
 * colours of its active and disabled header appearances. All other parts of those two appearances
 * are not written back on restore.
 */
using DevExpress.Utils;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
	public class ExtXtraTabPageStyleBehavior : StateComponentBehavior<ExtXtraTabPage>
	{
		public ExtXtraTabPageStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
		{
		}

		protected override void Store(ComponentState<ExtXtraTabPage> state)
	    {
			state.Store(c => c.Appearance.Header.Clone<AppearanceObject>(), (c, v) => c.Appearance.Header.Assign(v))
				.Store(c => c.Appearance.HeaderActive.ForeColor, (c, v)=> c.Appearance.HeaderActive.ForeColor = v)
				.Store(c => c.Appearance.HeaderDisabled.ForeColor, (c,v) => c.Appearance.HeaderDisabled.ForeColor = v);
	    }
	}
}
