// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// A context menu of bar items. ShowPopup raises BeforePopup (which may cancel it), then shows
    /// the links; the one its manager has selected shows as selected, and a click acts on a link.
    /// </summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        private readonly List<BarItemLink> _itemLinks = new List<BarItemLink>();

        public PopupMenu()
        {
        }

        public PopupMenu(BarManager manager)
        {
            Manager = manager;
        }

        public event CancelEventHandler BeforePopup;

        public BarManager Manager { get; set; }

        /// <summary>The menu on screen while the popup shows.</summary>
        internal ContextMenuStrip Menu { get; private set; }

        public BarItemLink AddItem(BarItem item)
        {
            Manager?.Items.Add(item);
            var link = new BarItemLink(item);
            _itemLinks.Add(link);
            return link;
        }

        public void ShowPopup(Point screenPoint)
        {
            var cancel = new CancelEventArgs();
            BeforePopup?.Invoke(this, cancel);
            if (cancel.Cancel)
            {
                return;
            }

            Menu?.Dispose();
            Menu = new ContextMenuStrip();
            foreach (var link in _itemLinks)
            {
                var menuItem = new ToolStripMenuItem(link.Item.Caption) { Tag = link };
                menuItem.Click += (s, e) => link.Item.OnClick(link);
                Menu.Items.Add(menuItem);
            }

            Menu.Show(screenPoint);
            Menu.Items.Cast<ToolStripItem>().FirstOrDefault(i => i.Tag == Manager?.SelectedLink)?.Select();
        }

        public void HidePopup()
        {
            Menu?.Close();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Menu?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
