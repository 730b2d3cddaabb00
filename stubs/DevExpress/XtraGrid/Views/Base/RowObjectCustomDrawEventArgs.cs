// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A row part (a group row, a row's footer) about to be drawn.</summary>
    public class RowObjectCustomDrawEventArgs : CustomDrawObjectEventArgs
    {
        public RowObjectCustomDrawEventArgs(GraphicsCache cache, int rowHandle, ObjectPainter painter, ObjectInfoArgs info, AppearanceObject appearance)
            : base(cache, painter, info, appearance)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
    }
}
