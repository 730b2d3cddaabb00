using System;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Dates as the client sees them.
    /// </summary>
    public static class DateUtility
    {
        public static DateTime TodayForClient()
        {
            return DateTime.Today;
        }
    }
}
