/*
 * Sets the DevExpress skin name on a progress bar when connecting and on every skin change,
 * batching the layout work with SuspendLayout and ResumeLayout. Height, border and appearance are
 * stored for restoring, and a border is painted over the control on each Paint event using its
 * current Border value.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Extensions;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors
{
    public class ExtProgressBarStyleBehavior : DevExpressBehavior<ExtProgressBar>
    {
        public ExtProgressBarStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
		{
		}

        /// <summary>
        /// The skin name is set before base.Connect so the base connection runs on the control
        /// already set to that skin name.
        /// </summary>
        public override void Connect(ExtProgressBar component)
        {
            component.SuspendLayout();
            component.SetDevExpressSkinName();
            base.Connect(component);
            component.ResumeLayout();
        }

        protected override void ApplySkin()
        {
            Parent.SuspendLayout();
            Parent.SetDevExpressSkinName();
            base.ApplySkin();
            Parent.ResumeLayout();
        }

        /// <summary>
        /// Restoring sets Border to Border.Default() and ignores the stored border; height and a
        /// cloned appearance are written back as stored.
        /// </summary>
        protected override void Store(ComponentState<ExtProgressBar> state)
        {
            base.Store(state);

            state.Store(c => c.Height, (c, v) => c.Height = v)
                .Store(c => c.Border, (c, v) => c.Border = Border.Default())
                .Store(c => c.Properties.Appearance.Clone<AppearanceObject>(), (c, v) => c.Properties.Appearance.AssignInternal(v));
        }
        
        /// <summary>
        /// Removing the handler before adding it keeps one subscription even if this runs more than
        /// once.
        /// </summary>
        protected override void RegisterBehaviors()
        {
            Parent.Paint -= OnPaint;
            Parent.Paint += OnPaint;
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            CreatePainter().Paint(Parent, e.Graphics);
        }

        /// <summary>
        /// Called on every paint, so each paint reads the control's Border as it is at that moment.
        /// </summary>
        protected virtual IPainter CreatePainter()
        {
            return new CachedControlBorderPainter(Parent.Border);
        }
    }
}
