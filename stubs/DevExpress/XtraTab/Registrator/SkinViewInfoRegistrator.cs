// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.Registrator
{
    /// <summary>The skin paint style, the one a tab control takes unless another is named.</summary>
    public class SkinViewInfoRegistrator : BaseViewInfoRegistrator
    {
        public override string ViewName => "Skin";

        public override BaseTabPainter CreatePainter(IXtraTab tabControl)
        {
            return new SkinTabPainter(tabControl);
        }

        public override BaseTabHeaderViewInfo CreateHeaderViewInfo(BaseTabControlViewInfo viewInfo)
        {
            return new SkinTabHeaderViewInfo(viewInfo);
        }
    }
}
