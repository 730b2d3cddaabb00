using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Registers the view name "ExtGridView" with a grid control: it makes ExtGridView, and for
    /// each such view its ExtGridViewInfo and ExtGridHandler.
    /// </summary>
    public class ExtGridViewInfoRegistrator : GridInfoRegistrator
    {
        public override string ViewName => "ExtGridView";

        public override BaseView CreateView(GridControl grid)
        {
            return new ExtGridView(grid);
        }

        public override BaseViewInfo CreateViewInfo(BaseView view)
        {
            return new ExtGridViewInfo((GridView)view);
        }

        public override BaseViewHandler CreateHandler(BaseView view)
        {
            return new ExtGridHandler((GridView)view);
        }
    }
}
