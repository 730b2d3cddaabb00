// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.Drawing;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Raised before the view shows a menu for a right click: the kind of menu, its items (a
    /// handler may change them, or replace the menu), and where. Allow false shows nothing.
    /// </summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        internal PopupMenuShowingEventArgs(GridMenuType menuType, GridViewMenu menu, Point point, GridHitInfo hitInfo)
        {
            MenuType = menuType;
            Menu = menu;
            Point = point;
            HitInfo = hitInfo;
        }

        public GridMenuType MenuType { get; }

        public GridViewMenu Menu { get; set; }

        public Point Point { get; }

        public GridHitInfo HitInfo { get; }

        public bool Allow { get; set; } = true;
    }
}
