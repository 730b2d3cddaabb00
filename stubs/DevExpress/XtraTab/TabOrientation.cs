// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraTab
{
    /// <summary>How the page headers are laid out; the stand-in lays them out side by side.</summary>
    public enum TabOrientation
    {
        Horizontal
    }
}
