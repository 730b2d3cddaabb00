// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Settings for the tool tips of the controls that use this controller. ShowHint shows a hint
    /// beside the pointer until HideHint.
    /// </summary>
    public class ToolTipController : Component
    {
        private HintWindow _hint;

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }

        public bool ShowShadow { get; set; } = true;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public AppearanceObject AppearanceTitle { get; } = new AppearanceObject();

        public void ShowHint(string toolTip)
        {
            (_hint ?? (_hint = new HintWindow())).ShowAt(toolTip, Cursor.Position);
        }

        /// <summary>Shows the hint, under its title, at a point of the screen until HideHint.</summary>
        public void ShowHint(ToolTipControllerShowEventArgs e, System.Drawing.Point screenPoint)
        {
            var text = string.IsNullOrEmpty(e.Title) ? e.ToolTip : e.Title + "\n" + e.ToolTip;
            (_hint ?? (_hint = new HintWindow())).ShowAt(text ?? string.Empty, screenPoint);
        }

        public void HideHint()
        {
            _hint?.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _hint?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
