// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>The areas of a grid view, in its grid control's coordinates; an area not shown is empty.</summary>
    public class GridViewRects
    {
        public Rectangle Bounds { get; internal set; }

        public Rectangle FindPanel { get; internal set; }

        public Rectangle GroupPanel { get; internal set; }

        public Rectangle ColumnPanel { get; internal set; }

        public Rectangle AutoFilterRow { get; internal set; }

        /// <summary>The area the rows are drawn in.</summary>
        public Rectangle Rows { get; internal set; }

        /// <summary>The part of the rows' area below the last row.</summary>
        public Rectangle EmptyRows { get; internal set; }

        public Rectangle Footer { get; internal set; }

        public Rectangle FilterPanel { get; internal set; }
    }
}
