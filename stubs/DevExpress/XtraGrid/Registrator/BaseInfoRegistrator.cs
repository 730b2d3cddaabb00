// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Registrator
{
    /// <summary>
    /// Knows a kind of view by its name: makes the view for a grid control, and for each such
    /// view its view info and its handler.
    /// </summary>
    public abstract class BaseInfoRegistrator
    {
        public abstract string ViewName { get; }

        public abstract BaseView CreateView(GridControl grid);

        public abstract BaseViewInfo CreateViewInfo(BaseView view);

        public abstract BaseViewHandler CreateHandler(BaseView view);
    }
}
