// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Collections.Generic;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>The rows on screen, top to bottom.</summary>
    public class GridRowInfoCollection : List<GridRowInfo>
    {
        public GridRowInfo GetInfoByHandle(int rowHandle) => Find(r => r.RowHandle == rowHandle);
    }
}
