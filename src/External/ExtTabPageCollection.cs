/*
 * Tab page collection for ExtXtraTabControl whose CreatePage override makes pages created through
 * it ExtXtraTabPage instances.
 */
using System.Windows.Forms;
using DevExpress.XtraTab;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public class ExtTabPageCollection : XtraTabPageCollection
	{
		public ExtTabPageCollection(ExtXtraTabControl tabControl) : base(tabControl)
		{
        }

        protected override XtraTabPage CreatePage()
        {
            return new ExtXtraTabPage();
        }

    }
}
