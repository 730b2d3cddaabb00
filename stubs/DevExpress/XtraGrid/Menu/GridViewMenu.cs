// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>
    /// A menu a grid view shows for a right click: its items carry their GridStringId in Tag
    /// and take their captions from GridLocalizer. It is shown through the grid's MenuManager
    /// when it has one; CloseUp is raised when it closes.
    /// </summary>
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view)
        {
            View = view;
        }

        public GridView View { get; }

        /// <summary>Shows the menu at a point of the control.</summary>
        internal void Show(Control control, Point point)
        {
            var manager = View.GridControl?.MenuManager;
            if (manager != null)
            {
                manager.ShowPopupMenu(this, control, point);
                return;
            }

            new DXPopupStandardMenu(this).Show(control, point);
        }

        /// <summary>The menu of the group panel: expand, collapse, clear grouping.</summary>
        internal void InitGroupPanelMenu()
        {
            Items.Clear();
            Add(GridStringId.MenuGroupPanelFullExpand, (s, e) => View.ExpandAllGroups(), View.GroupCount > 0, false);
            Add(GridStringId.MenuGroupPanelFullCollapse, (s, e) => View.CollapseAllGroups(), View.GroupCount > 0, false);
            Add(GridStringId.MenuGroupPanelClearGrouping, (s, e) => View.ClearGrouping(), View.GroupCount > 0, true);
        }

        internal DXMenuItem Add(GridStringId id, EventHandler click, bool enabled, bool beginGroup)
        {
            var item = new DXMenuItem(GridLocalizer.Active.GetLocalizedString(id), click) { Tag = id, Enabled = enabled, BeginGroup = beginGroup };
            Items.Add(item);
            return item;
        }
    }
}
