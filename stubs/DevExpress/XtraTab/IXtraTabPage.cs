// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraTab
{
    /// <summary>A tab page as its header view info sees it.</summary>
    public interface IXtraTabPage
    {
    }
}
