/*
 * Sets the DevExpress skin name on a marquee progress bar during connection and again on every
 * skin change. Height, border and appearance are recorded for restoring, and a border is drawn
 * over the control each time it paints. Both skin steps run between SuspendLayout and ResumeLayout
 * so the layout changes they cause are handled together.
 */
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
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
    public class ExtMarqueeProgressBarStyleBehavior : DevExpressBehavior<ExtMarqueeProgressBar>
    {
        public ExtMarqueeProgressBarStyleBehavior(ISkinManager skinManager, ISkinFactory skinFactory) : base(skinManager, skinFactory)
		{
		}

        /// <summary>
        /// The skin name is set before base.Connect so the base class works with the control
        /// already set to that skin name.
        /// </summary>
        public override void Connect(ExtMarqueeProgressBar component)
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
        /// On restore the border is always set to Border.Default(), not to the captured value;
        /// height comes back as stored, and the appearance is restored from a clone through
        /// AssignInternal.
        /// </summary>
        protected override void Store(ComponentState<ExtMarqueeProgressBar> state)
        {
            base.Store(state);

            state.Store(c => c.Height, (c, v) => c.Height = v)
                .Store(c => c.Border, (c, v) => c.Border = Border.Default())
                .Store(c => c.Properties.Appearance.Clone<AppearanceObject>(), (c, v) => c.Properties.Appearance.AssignInternal(v));
        }

        /// <summary>
        /// The handler is removed before it is added, so calling this again does not draw the
        /// border twice.
        /// </summary>
        protected override void RegisterBehaviors()
        {
            Parent.Paint -= OnPaint;
            Parent.Paint += OnPaint;
        }

        /// <summary>
        /// A new painter is made on each paint, so it always uses the control's current Border.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            CreatePainter().Paint(Parent, e.Graphics);
        }

        protected virtual IPainter CreatePainter()
        {
            return new CachedControlBorderPainter(Parent.Border);
        }
    }
}
