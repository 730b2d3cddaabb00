// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraBars
{
    /// <summary>How a link is drawn: plainly, or highlighted under the mouse or the keyboard selection.</summary>
    public enum BarLinkState
    {
        Normal,
        Highlighted
    }
}
