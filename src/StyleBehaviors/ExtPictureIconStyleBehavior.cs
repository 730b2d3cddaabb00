using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using System;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors {
	/// <summary>
	/// Style behavior for the external picture icon.
	/// </summary>
	public class ExtPictureIconStyleBehavior : DevExpressBehavior<ExtPictureIcon> {
		public ExtPictureIconStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
			: base(skinManager, skinFactory) { }

		protected override void Store(Framework.StyleBehavior.ComponentState<ExtPictureIcon> state) {
			base.Store(state);

			// A clone is stored, not the live appearance object, so later skin changes to the
			// control cannot alter the saved original that gets assigned back.
			state.Store(
				c => c.Properties.Appearance.Clone(),
				(c, v) => c.Properties.Appearance.AssignInternal(v));
		}

		protected override void RegisterBehaviors() {
			// Removing the handler before adding it keeps a single subscription when
			// RegisterBehaviors runs more than once, so one image change never triggers several
			// skin updates.
			Parent.ImageChanged -= ImageChanged;
			Parent.ImageChanged += ImageChanged;
		}

		/// <summary>
		/// Removes and restores the event handler while updating the skin.
		/// </summary>
		/// <remarks>The ImageChanged event detects when the new image is loaded and disposed by the internal mechanics,
		/// but this also triggers an UpdateSkin call which would trigger the event and create an infinite loop. 
		/// This function simply removes the handler to circumvent it.</remarks>
		void ImageChanged(object sender, EventArgs e) {
			Parent.ImageChanged -= ImageChanged;
			ComponentSkin.Update(Parent);
			Parent.ImageChanged += ImageChanged;
		}
	}
}
