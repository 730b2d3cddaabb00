// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraTab.Drawing
{
    /// <summary>The painter of the skin paint style.</summary>
    public class SkinTabPainter : BaseTabPainter
    {
        public SkinTabPainter(IXtraTab tabControl) : base(tabControl)
        {
        }
    }
}
