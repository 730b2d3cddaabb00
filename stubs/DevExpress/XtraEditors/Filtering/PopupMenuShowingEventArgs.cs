// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraEditors.Filtering
{
    /// <summary>Raised before a filter editor shows one of its menus; handlers may hide or add items, or cancel.</summary>
    public class PopupMenuShowingEventArgs : CancelEventArgs
    {
        internal PopupMenuShowingEventArgs(FilterControlMenuType menuType, Node currentNode, DXPopupMenu menu, Point point)
        {
            MenuType = menuType;
            CurrentNode = currentNode;
            Menu = menu;
            Point = point;
        }

        public FilterControlMenuType MenuType { get; }

        public Node CurrentNode { get; }

        public DXPopupMenu Menu { get; }

        public Point Point { get; }
    }
}
