// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraTab.ViewInfo
{
    /// <summary>The header layout of the skin paint style.</summary>
    public class SkinTabHeaderViewInfo : BaseTabHeaderViewInfo
    {
        public SkinTabHeaderViewInfo(BaseTabControlViewInfo viewInfo) : base(viewInfo)
        {
        }
    }
}
