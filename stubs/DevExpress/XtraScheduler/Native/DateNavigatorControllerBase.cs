// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraScheduler.Native
{
    /// <summary>The controller of a date navigator; UpdateAppointmentDatesMap is called whenever the navigator shows another month, and once at the start.</summary>
    public class DateNavigatorControllerBase
    {
        protected DateNavigatorControllerBase(DateNavigator owner)
        {
            Owner = owner;
        }

        public DateNavigator Owner { get; }

        /// <summary>Works out which shown days carry appointments (there are none here).</summary>
        protected virtual void UpdateAppointmentDatesMap()
        {
        }

        internal void UpdateDatesMap()
        {
            UpdateAppointmentDatesMap();
        }
    }
}
