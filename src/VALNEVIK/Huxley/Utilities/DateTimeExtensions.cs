using System;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Conversions between the kinds of DateTime.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The date as the given kind. A date of no stated kind, or a wish for no stated kind,
        /// keeps its clock time and only takes the kind; a local date is converted to UTC and back.
        /// </summary>
        public static DateTime ToKind(this DateTime value, DateTimeKind kind)
        {
            if (value.Kind == kind)
            {
                return value;
            }

            if (value.Kind == DateTimeKind.Unspecified || kind == DateTimeKind.Unspecified)
            {
                return DateTime.SpecifyKind(value, kind);
            }

            return kind == DateTimeKind.Utc ? value.ToUniversalTime() : value.ToLocalTime();
        }
    }
}
