/*
 * Builds each tab page's header layout with MyBaseTabPageViewInfo, so every page header reserves a
 * fixed 16 by 16 image area for the check box.
 */
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public class ExtExtraTabPageTabHeaderViewInfo : SkinTabHeaderViewInfo
	{
		public ExtExtraTabPageTabHeaderViewInfo(BaseTabControlViewInfo viewInfo) : base(viewInfo)
		{
		}

		protected override BaseTabPageViewInfo CreatePage(IXtraTabPage page)
		{
			return new MyBaseTabPageViewInfo(page);
		}
	}
}
