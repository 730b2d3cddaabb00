// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Registrator
{
    /// <summary>A paint style of tab controls: its name, its painter and its header layout.</summary>
    public abstract class BaseViewInfoRegistrator
    {
        public abstract string ViewName { get; }

        public abstract BaseTabPainter CreatePainter(IXtraTab tabControl);

        public abstract BaseTabHeaderViewInfo CreateHeaderViewInfo(BaseTabControlViewInfo viewInfo);

        public virtual BaseTabControlViewInfo CreateViewInfo(IXtraTab tabControl)
        {
            return new BaseTabControlViewInfo(tabControl, this);
        }
    }
}
