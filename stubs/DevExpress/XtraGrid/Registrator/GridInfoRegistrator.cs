// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Handler;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Registrator
{
    /// <summary>The registrator of the grid view ("GridView").</summary>
    public class GridInfoRegistrator : BaseInfoRegistrator
    {
        public override string ViewName => "GridView";

        public override BaseView CreateView(GridControl grid) => new GridView(grid);

        public override BaseViewInfo CreateViewInfo(BaseView view) => new GridViewInfo((GridView)view);

        public override BaseViewHandler CreateHandler(BaseView view) => new GridHandler((GridView)view);
    }
}
