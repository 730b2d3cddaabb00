// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>A cell of the footer (or of a group's footer) about to be drawn.</summary>
    public class FooterCellCustomDrawEventArgs : CustomDrawObjectEventArgs
    {
        internal FooterCellCustomDrawEventArgs(GraphicsCache cache, int rowHandle, GridColumn column, ObjectPainter painter, GridFooterCellInfoArgs info, AppearanceObject appearance)
            : base(cache, painter, info, appearance)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public new GridFooterCellInfoArgs Info => (GridFooterCellInfoArgs)base.Info;
    }
}
