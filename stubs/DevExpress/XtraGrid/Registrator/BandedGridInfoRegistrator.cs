// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Registrator
{
    /// <summary>The registrator of the banded grid view ("BandedGridView"); it is laid out and driven as a grid view.</summary>
    public class BandedGridInfoRegistrator : GridInfoRegistrator
    {
        public override string ViewName => "BandedGridView";

        public override BaseView CreateView(GridControl grid) => new BandedGridView(grid);
    }
}
