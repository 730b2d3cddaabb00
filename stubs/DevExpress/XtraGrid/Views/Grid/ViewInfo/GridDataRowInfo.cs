// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridDataRowInfo : GridRowInfo
    {
        internal GridDataRowInfo(int rowHandle, int visibleIndex, int level)
            : base(rowHandle, visibleIndex, level)
        {
            IsDataRow = true;
        }
    }
}
