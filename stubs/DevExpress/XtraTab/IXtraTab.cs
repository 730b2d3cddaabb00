// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraTab
{
    /// <summary>A tab control as its painters and view infos see it.</summary>
    public interface IXtraTab
    {
    }
}
