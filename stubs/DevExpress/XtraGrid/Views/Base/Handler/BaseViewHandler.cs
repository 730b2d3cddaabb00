// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base.Handler
{
    /// <summary>Takes the mouse and the keys the grid control hands to its view.</summary>
    public abstract class BaseViewHandler
    {
        protected BaseViewHandler(BaseView view)
        {
            View = view;
        }

        public BaseView View { get; }

        internal virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        internal virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        internal virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        internal virtual void OnMouseWheel(MouseEventArgs e)
        {
        }

        internal virtual void OnDoubleClick(MouseEventArgs e)
        {
        }

        internal virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        internal virtual void OnKeyUp(KeyEventArgs e)
        {
        }

        internal virtual void OnKeyPress(KeyPressEventArgs e)
        {
        }

        /// <summary>Handles a key before the grid control's own processing (Tab); true when used.</summary>
        internal virtual bool ProcessCmdKey(Keys keyData) => false;

        /// <summary>Handles a request for the context menu at a point of the control, or from the keyboard (no point); true when the view showed a menu.</summary>
        internal virtual bool ShowContextMenu(Point? point) => false;
    }
}
