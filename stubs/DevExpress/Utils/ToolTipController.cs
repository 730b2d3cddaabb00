// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Settings for the tool tips of the controls that use this controller. ShowHint shows a hint
    /// beside the pointer until HideHint, or until its auto-pop delay (5 seconds) has passed.
    /// </summary>
    public class ToolTipController : Component
    {
        private readonly Timer _autoPop = new Timer { Interval = 5000 };
        private HintWindow _hint;

        public ToolTipController()
        {
            _autoPop.Tick += (s, e) => HideHint();
        }

        public ToolTipController(IContainer container) : this()
        {
            container.Add(this);
        }

        public bool ShowShadow { get; set; } = true;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public AppearanceObject AppearanceTitle { get; } = new AppearanceObject();

        public void ShowHint(string toolTip)
        {
            ShowAt(toolTip, Cursor.Position);
        }

        /// <summary>Shows the hint, under its title, at a point of the screen.</summary>
        public void ShowHint(ToolTipControllerShowEventArgs e, System.Drawing.Point screenPoint)
        {
            var text = string.IsNullOrEmpty(e.Title) ? e.ToolTip : e.Title + "\n" + e.ToolTip;
            ShowAt(text ?? string.Empty, screenPoint);
        }

        public void HideHint()
        {
            _autoPop.Stop();
            _hint?.Hide();
        }

        private void ShowAt(string text, System.Drawing.Point screenPoint)
        {
            (_hint ?? (_hint = new HintWindow())).ShowAt(text, screenPoint);
            _autoPop.Stop();
            _autoPop.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _autoPop.Dispose();
                _hint?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
