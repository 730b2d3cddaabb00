// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>A column header about to be drawn; Painter draws it the default way from Info.</summary>
    public class ColumnHeaderCustomDrawEventArgs : CustomDrawObjectEventArgs
    {
        internal ColumnHeaderCustomDrawEventArgs(GraphicsCache cache, GridColumn column, ObjectPainter painter, GridColumnInfoArgs info, AppearanceObject appearance)
            : base(cache, painter, info, appearance)
        {
            Column = column;
        }

        public GridColumn Column { get; }

        public new GridColumnInfoArgs Info => (GridColumnInfoArgs)base.Info;
    }
}
