using System;

namespace Garmero.Core
{
    public static class DateTimeUtils
    {
        /// <summary>
        /// Whether the time of day of dateTime lies in [start, end]; when end is before start the
        /// window passes midnight.
        /// </summary>
        public static bool TimeBetween(DateTime dateTime, TimeSpan start, TimeSpan end)
        {
            var time = dateTime.TimeOfDay;

            if (start <= end)
            {
                return time >= start && time <= end;
            }

            return time >= start || time <= end;
        }
    }
}
