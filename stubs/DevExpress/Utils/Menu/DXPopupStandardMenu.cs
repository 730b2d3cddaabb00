// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    /// <summary>
    /// Shows a DXPopupMenu as a WinForms context menu strip. A separator goes before each item
    /// that begins a group; choosing an item raises its Click.
    /// </summary>
    public class DXPopupStandardMenu
    {
        public DXPopupStandardMenu(DXPopupMenu menu)
        {
            Menu = menu;
        }

        protected DXPopupMenu Menu { get; }

        /// <summary>Shows the menu at the point given in the control's coordinates.</summary>
        public virtual void Show(Control control, Point pos)
        {
            if (Menu == null || !Menu.Visible || control == null)
            {
                return;
            }

            var strip = new ContextMenuStrip();
            AddItems(strip.Items, Menu.Items);
            strip.Closed += (s, e) => control.BeginInvoke(new Action(strip.Dispose));
            // After the chosen item's Click, which the strip may raise once it has closed.
            strip.Closed += (s, e) => control.BeginInvoke(new Action(Menu.RaiseCloseUp));
            strip.Show(control, pos);
        }

        /// <summary>Makes the strip item for one menu item.</summary>
        protected virtual ToolStripMenuItem CreateItem(DXMenuItem item)
        {
            var result = new ToolStripMenuItem(item.Caption, item.Image);
            if (item.Shortcut != Shortcut.None)
            {
                result.ShortcutKeys = (Keys)item.Shortcut;
            }

            if (item is DXMenuCheckItem check)
            {
                result.Checked = check.Checked;
            }

            return result;
        }

        private void AddItems(ToolStripItemCollection target, DXMenuItemCollection items)
        {
            foreach (var item in items)
            {
                if (!item.Visible)
                {
                    continue;
                }

                if (item.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }

                var stripItem = CreateItem(item);
                stripItem.Enabled = item.Enabled;
                stripItem.Tag = item;
                if (item is DXSubMenuItem sub && sub.Items.Count > 0)
                {
                    AddItems(stripItem.DropDownItems, sub.Items);
                }
                else
                {
                    stripItem.Click += (s, e) => item.PerformClick();
                }

                target.Add(stripItem);
            }
        }
    }
}
