// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;

namespace DevExpress.Utils
{
    /// <summary>
    /// Settings for the tool tips of the controls that use this controller.
    /// </summary>
    public class ToolTipController : Component
    {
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

        /// <summary>Shows the hint at a point of the screen until HideHint.</summary>
        public void ShowHint(ToolTipControllerShowEventArgs e, System.Drawing.Point screenPoint)
        {
            HideHint();
            var owner = System.Windows.Forms.Form.ActiveForm;
            if (owner == null)
            {
                return;
            }

            _hint = new System.Windows.Forms.ToolTip { ToolTipTitle = e.Title ?? string.Empty, ToolTipIcon = ToIcon(e.IconType) };
            var point = owner.PointToClient(screenPoint);
            _hint.Show(e.ToolTip ?? string.Empty, owner, point.X, point.Y + 18, 5000);
            _hintOwner = owner;
        }

        public void HideHint()
        {
            if (_hint == null)
            {
                return;
            }

            if (_hintOwner != null && !_hintOwner.IsDisposed)
            {
                _hint.Hide(_hintOwner);
            }

            _hint.Dispose();
            _hint = null;
        }

        private System.Windows.Forms.ToolTip _hint;
        private System.Windows.Forms.Control _hintOwner;

        private static System.Windows.Forms.ToolTipIcon ToIcon(ToolTipIconType type)
        {
            switch (type)
            {
                case ToolTipIconType.Error: return System.Windows.Forms.ToolTipIcon.Error;
                case ToolTipIconType.Warning: return System.Windows.Forms.ToolTipIcon.Warning;
                case ToolTipIconType.Information: return System.Windows.Forms.ToolTipIcon.Info;
                default: return System.Windows.Forms.ToolTipIcon.None;
            }
        }
    }
}
