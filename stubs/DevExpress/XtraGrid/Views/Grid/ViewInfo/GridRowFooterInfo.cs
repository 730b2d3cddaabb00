// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Drawing;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>The footer under a group's rows with the group's summaries in cells under their columns.</summary>
    public class GridRowFooterInfo : ObjectInfoArgs
    {
        internal GridRowFooterInfo(int rowHandle, int level)
        {
            RowHandle = rowHandle;
            Level = level;
        }

        public int RowHandle { get; }

        public int Level { get; }

        public List<GridFooterCellInfoArgs> Cells { get; } = new List<GridFooterCellInfoArgs>();
    }
}
