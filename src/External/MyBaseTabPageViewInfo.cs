/*
 * Reports a fixed 16 by 16 image size whatever image the page has, so the header keeps room for
 * the check box that the custom painter draws there.
 */
using System.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using System.Windows.Forms;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.Registrator;
using DevExpress.XtraTab.ViewInfo;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public class MyBaseTabPageViewInfo : BaseTabPageViewInfo
	{
		public MyBaseTabPageViewInfo(IXtraTabPage page) : base(page)
		{
		}

		public override Size ImageSize
		{
			get { return new Size(16, 16); }
		}
	}
}
