// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// The window a popup form is shown in: a drop-down that does not take the focus from the
    /// editor and does not close by itself (the editor closes it).
    /// </summary>
    internal sealed class PopupHost : ToolStripDropDown
    {
        private readonly PopupBaseForm _form;
        private readonly ToolStripControlHost _item;

        public PopupHost(PopupBaseForm form)
        {
            _form = form;
            AutoClose = false;
            AutoSize = true;
            Padding = Padding.Empty;
            DropShadowEnabled = false;
            _item = new ToolStripControlHost(form) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, ControlAlign = ContentAlignment.TopLeft };
            Items.Add(_item);
        }

        /// <summary>Shows the form at the editor's bottom-left corner.</summary>
        public void ShowUnder(Control editor, Size size)
        {
            _item.Size = size;
            _form.Size = size;
            _form.Visible = true;
            _form.LayoutPopup();
            Show(editor.PointToScreen(new Point(0, editor.Height)));

            // A shown drop-down takes the keyboard (Mono's Application.KeyboardCapture) and drops
            // the keys of controls that are not on it; here the editor keeps the keyboard and
            // hands the popup its keys.
            var capture = typeof(Application).GetProperty("KeyboardCapture", BindingFlags.Static | BindingFlags.NonPublic);
            if (capture?.GetValue(null) == this)
            {
                capture.SetValue(null, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The form belongs to its editor, which disposes it.
                _item.Control.Parent = null;
                Items.Clear();
            }

            base.Dispose(disposing);
        }
    }
}
