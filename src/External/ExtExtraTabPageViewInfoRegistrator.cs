/*
 * Registers the "ExtExtraTabPageCheckable" paint style. A tab control that selects this style gets
 * the check-box painter together with the header view info that gives each page a fixed image
 * area.
 */
using DevExpress.XtraTab;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.Registrator;
using DevExpress.XtraTab.ViewInfo;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public class ExtExtraTabPageViewInfoRegistrator : SkinViewInfoRegistrator
	{
		public override string ViewName
		{
			get { return "ExtExtraTabPageCheckable"; }
		}

		public override BaseTabPainter CreatePainter(IXtraTab tabControl)
		{
			return new ExtExtraTabPageSkinTabPainter(tabControl);
		}

		public override BaseTabHeaderViewInfo CreateHeaderViewInfo(BaseTabControlViewInfo viewInfo)
		{
			return new ExtExtraTabPageTabHeaderViewInfo(viewInfo);
		}
	}
}
