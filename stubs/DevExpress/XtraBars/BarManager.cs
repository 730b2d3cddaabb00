// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars.ViewInfo;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Keeps the bars and items of a form. Once given its Form it docks its bars at the top of
    /// the form and takes every key pressed on the form first, handing it to its selection info
    /// (made by CreateSelectionInfo); a key the selection info handles goes no further. Each link
    /// is drawn after CustomDrawItem has had its say.
    /// </summary>
    public class BarManager : Component
    {
        private Form _form;
        private BarSelectionInfo _selectionInfo;

        public BarManager()
        {
            Items = new BarItems(this);
        }

        public event BarItemCustomDrawEventHandler CustomDrawItem;

        public BarItems Items { get; }

        public Collection<Bar> Bars { get; } = new Collection<Bar>();

        public Form Form
        {
            get => _form;
            set
            {
                if (_form == value)
                {
                    return;
                }

                Detach();
                _form = value;
                if (_form != null)
                {
                    DockControl = new BarDockControl(this);
                    _form.Controls.Add(DockControl);
                    _form.KeyPreview = true;
                    _form.KeyDown += OnFormKeyDown;
                }
            }
        }

        /// <summary>The link chosen with the keyboard, drawn highlighted; null when none is.</summary>
        internal BarItemLink SelectedLink { get; private set; }

        internal BarDockControl DockControl { get; private set; }

        internal BarSelectionInfo SelectionInfo => _selectionInfo ?? (_selectionInfo = CreateSelectionInfo());

        public void SelectLink(BarItemLink link)
        {
            SelectedLink = link;
            Refresh();
        }

        protected virtual BarSelectionInfo CreateSelectionInfo()
        {
            return new BarSelectionInfo(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Detach();
            }

            base.Dispose(disposing);
        }

        internal void Refresh()
        {
            DockControl?.LayoutBars();
        }

        internal void RaiseCustomDrawItem(BarItemCustomDrawEventArgs e)
        {
            CustomDrawItem?.Invoke(this, e);
        }

        internal bool HasCustomDraw => CustomDrawItem != null;

        private void OnFormKeyDown(object sender, KeyEventArgs e)
        {
            if (SelectionInfo.ProcessKeyDown(e))
            {
                e.Handled = true;
            }
        }

        private void Detach()
        {
            if (_form != null)
            {
                _form.KeyDown -= OnFormKeyDown;
                _form.Controls.Remove(DockControl);
                DockControl.Dispose();
                DockControl = null;
                _form = null;
            }
        }
    }
}
