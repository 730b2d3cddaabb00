/*
 * Contract computing an integer minimum height for a GridView.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public interface IGridViewMinHeightCalculator
    {
        int ComputeMinHeight(GridView gridView);
    }
}
