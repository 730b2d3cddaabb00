/*
 * Shows an error icon that, on mouse hover, opens a tip window saying that the item named by
 * Description failed to load. The window is hidden when the icon loses focus or changes
 * visibility, and it is released when the tile is disposed.
 */
using System;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;

namespace VALNEVIK.Huxley.UI.Controls.Widgets
{
    public partial class ErrorTile : Widget
    {
        public ErrorTile()
        {
            // InitializeComponent has to run first, because the handlers below attach to the
            // BlinkyControl that it creates.
            InitializeComponent();
            InitializeTipWindow();
            BlinkyControl.LostFocus += HideTipWindow;
            BlinkyControl.VisibleChanged += HideTipWindow;
        }

        private string _description;

        public string Description
        {
            get => _description;
            set => _description = value;
        }

        public BlinkyTipForm TipWindow { get; private set; }

        private void InitializeTipWindow()
        {
            // specify all needed properties
            TipWindow = new BlinkyTipForm
            {
                Owner = new Form(),
                Opacity = 1.0,
                Width = 150,
            };
        }

        private void HideTipWindow(object sender, EventArgs e)
        {
            if (BlinkyControl == null)
            {
                throw new Exception("Should call InitializeComponent() before.");
            }

            TipWindow.Hide();
        }

        private void ErrorBlinkyMouseHover(object sender, EventArgs e)
        {
            // A null Description joins as empty text, which gives "Failed to load . Try again
            // later."
            TipWindow.SetTip(new ControlInfo(BlinkyControl, Severity.Error, "Failed to load " + Description + ". Try again later."));
        }

        private void OnDispose(bool disposing)
        {
            if (!disposing) return;
            // Returns early when BlinkyControl was never created, since then no handlers were
            // attached to it.
            if (BlinkyControl == null) return;

            // The handlers are removed before the window is disposed, so a later focus or
            // visibility change cannot call Hide on a disposed window.
            BlinkyControl.LostFocus -= HideTipWindow;
            BlinkyControl.VisibleChanged -= HideTipWindow;
            TipWindow.OnOwnerClosing();
            TipWindow.Owner = null; // we start to fight against annoying CrossThreadException.
            TipWindow.Dispose();
            TipWindow = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            OnDispose(disposing);

            base.Dispose(disposing);
        }
    }
}
