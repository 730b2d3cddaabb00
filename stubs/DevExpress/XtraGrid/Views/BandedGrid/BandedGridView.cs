// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    /// <summary>A grid view whose column headers sit in bands (drawn here as a plain grid view).</summary>
    public class BandedGridView : GridView
    {
        public BandedGridView()
        {
        }

        public BandedGridView(GridControl grid)
            : base(grid)
        {
        }

        protected override string ViewName => "BandedGridView";
    }
}
