/*
 * Keeps a label's AutoSize, Font and MaximumSize as they were when connected and puts them back
 * before each skin application, so every skin starts from those values.
 */
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;
using VALNEVIK.Huxley.UI.Framework.Skin;
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors {
	public class StaLabelStyleBehavior : BaseComponentBehavior<StaLabel> {
		bool _originalAutoSize;
		Font _originalFont;
		Size _originalMaximumSize;

		public StaLabelStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) :
			base(skinManager, skinFactory) { }
		
		public override void Connect(StaLabel component) {
			// Captured before base.Connect so the saved values predate anything the base
			// connection does to the label.
			Backup(component);
			base.Connect(component);
		}

		protected override void ApplySkin() {
			Restore();
			base.ApplySkin();
		}

		protected void Backup(StaLabel component) {
			_originalAutoSize = component.AutoSize;
			_originalFont = component.Font;
			_originalMaximumSize = component.MaximumSize;
		}

		protected void Restore() {
			Parent.AutoSize = _originalAutoSize;
			Parent.Font = _originalFont;
			Parent.MaximumSize = _originalMaximumSize;
		}
	}
}
