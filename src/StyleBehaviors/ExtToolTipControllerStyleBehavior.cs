/*
 * Records which tooltip controller settings the skin framework saves and writes back: the shadow
 * flag plus copies of the body and title appearances.
 */
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Extensions;


namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors {
	public class ExtToolTipControllerStyleBehavior : StateComponentBehavior<ExtToolTipController> {
		public ExtToolTipControllerStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
			: base(skinManager, skinFactory) { }

		/// <summary>
		/// Storage delegate for the <see cref="ExtToolTipController"/>.
		/// </summary>
		/// <param name="state">The component state.</param>
		protected override void Store(ComponentState<ExtToolTipController> state) {
			// Store returns the state, so the getter/setter pairs chain; appearances are saved as
			// clones, not the live objects, and copied back into the existing ones with
			// AssignInternal.
			state.Store(
				x => x.ShowShadow,
				(c, v) => { c.ShowShadow = v; })
			.Store(
				c => c.Appearance.Clone(),
				(c, v) => c.Appearance.AssignInternal(v))
			.Store(
				c => c.AppearanceTitle.Clone(),
				(c, v) => c.AppearanceTitle.AssignInternal(v));
		}
	}
}
