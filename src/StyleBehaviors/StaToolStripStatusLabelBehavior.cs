/*
 * Remembers a status label's text alignment when connected and restores it before each skin
 * application, so every skin starts from that alignment.
 */
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors {
	public class StaToolStripStatusLabelBehavior : BaseComponentBehavior<ExtToolStripStatusLabel> {
		ContentAlignment _previousContentAlignment;

		public StaToolStripStatusLabelBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
			: base(skinManager, skinFactory) { }

		public override void Connect(ExtToolStripStatusLabel component) {
			// Backed up before base.Connect so the saved alignment is the one the label had when
			// it arrived.
			Backup(component);
			base.Connect(component);
		}

		protected override void ApplySkin() {
			Restore();
			base.ApplySkin();
		}

		protected void Backup(ExtToolStripStatusLabel component) {
			_previousContentAlignment = component.TextAlign;
		}

		protected void Restore() {
			Parent.TextAlign = _previousContentAlignment;
		}
	}
}
