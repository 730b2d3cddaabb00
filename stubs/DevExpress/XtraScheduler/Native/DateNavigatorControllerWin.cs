// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraScheduler.Native
{
    /// <summary>The controller of a date navigator on a Windows form.</summary>
    public class DateNavigatorControllerWin : DateNavigatorControllerBase
    {
        public DateNavigatorControllerWin(DateNavigator dn)
            : base(dn)
        {
        }
    }
}
