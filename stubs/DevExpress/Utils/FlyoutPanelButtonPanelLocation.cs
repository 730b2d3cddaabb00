// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Utils
{
    /// <summary>Where a flyout panel shows its buttons: along its top.</summary>
    public enum FlyoutPanelButtonPanelLocation
    {
        Top
    }
}
