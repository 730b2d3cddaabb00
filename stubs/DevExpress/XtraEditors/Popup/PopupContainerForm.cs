// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The popup of a popup container editor: it takes the editor's container in and shows it at its own size.</summary>
    public class PopupContainerForm : PopupBaseForm
    {
        public PopupContainerForm(PopupContainerEdit ownerEdit)
            : base(ownerEdit)
        {
        }

        public new PopupContainerEdit OwnerEdit => (PopupContainerEdit)base.OwnerEdit;

        protected override Size CalcFormSizeCore()
        {
            var control = OwnerEdit.Properties.PopupControl;
            return control == null ? base.CalcFormSizeCore() : new Size(control.Width + 2, control.Height + 2);
        }

        protected override void LayoutContent(Rectangle content)
        {
            var control = OwnerEdit.Properties.PopupControl;
            if (control != null)
            {
                control.Bounds = content;
            }
        }

        internal override void OnBeforeShowPopup()
        {
            var control = OwnerEdit.Properties.PopupControl;
            if (control != null && control.Parent != this)
            {
                control.Parent = this;
            }

            if (control != null)
            {
                control.Visible = true;
            }
        }

        /// <summary>The container belongs to the host: it is let go, not disposed, with the form.</summary>
        protected override void Dispose(bool disposing)
        {
            var control = OwnerEdit.Properties.PopupControl;
            if (disposing && control != null && control.Parent == this)
            {
                control.Visible = false;
                control.Parent = null;
            }

            base.Dispose(disposing);
        }
    }
}
