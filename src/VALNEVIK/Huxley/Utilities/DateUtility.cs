using System;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Dates as the client sees them.
    /// </summary>
    public static class DateUtility
    {
        /// <summary>
        /// The client's current date and time; called as NowForClient().
        /// </summary>
        public static Func<DateTime> NowForClient { get; } = () => DateTime.Now;

        public static DateTime TodayForClient()
        {
            return DateTime.Today;
        }
    }
}
