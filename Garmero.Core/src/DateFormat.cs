/*
 * Static helpers that format, parse and compare dates using DefaultCulture.Culture. Many methods
 * first assign DefaultCulture.Culture to the current thread's CurrentCulture. Calling any of them
 * therefore also changes the culture that later culture-sensitive formatting on that thread uses,
 * including the ToString calls here that pass no provider. GetDateFromString rethrows parse
 * failures in debug mode and alerts through MobileAlertManager otherwise; the other parsing
 * helpers swallow failures and fall back to the current date. Several methods drop the time by
 * formatting a DateTime to the short date pattern and parsing it back.
 */
using System;
using System.Threading;
using Garmero.Core.Managers;

namespace Garmero.Core
{
    public static class DateFormat
    {
        /// <summary>
        /// Passes DefaultCulture.Culture explicitly and leaves the thread culture untouched, unlike
        /// many of the other members.
        /// </summary>
        public static string Format(DateTime dateTime, string format)
        {
            return dateTime.ToString(format, DefaultCulture.Culture);
        }

        /// <summary>
        /// Uses the short date pattern ("d") of DefaultCulture.Culture, so the time part is not
        /// written.
        /// </summary>
        public static string GetDateFormatted(this DateTime date)
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            return date.ToString("d", Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// The month is zero-based: it is incremented before the DateTime is built, so
        /// 2024.GetDateFormatted(0, 15) gives 15 January 2024 and a month of 12 throws
        /// ArgumentOutOfRangeException. Callers holding a one-based month must subtract one first,
        /// as GetDateFromString does.
        /// </summary>
        public static DateTime GetDateFormatted(this int year, int month, int day)
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            ++month;
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Uses the general date/long time pattern ("G") of DefaultCulture.Culture.
        /// </summary>
        public static string GetDateWithTimeFormatted(this DateTime date)
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            return date.ToString("G", Thread.CurrentThread.CurrentCulture);

        }

        public static string GetDateWithTimeFormatted()
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            return DateTime.Now.ToString("G", Thread.CurrentThread.CurrentCulture);

        }

        public static string GetDateFormatted()
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            var actualDate = DateTime.Now.Date;
            return actualDate.ToString("d", Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Returns today's local date at midnight; GetDateFromString also returns this as its
        /// fallback value.
        /// </summary>
        public static DateTime GetDateTime()
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            return DateTime.Now.Date;
        }

        public static DateTime GetDateWithTime()
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            return DateTime.Now;
        }

        /// <summary>
        /// Parses with the culture set just before. Any failure, including null input, returns
        /// DateTime.Now with its time of day, not midnight.
        /// </summary>
        public static DateTime GetDateWithTimeFromString(this string date)
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;

            try
            {
                return DateTime.Parse(date, Thread.CurrentThread.CurrentCulture);
            }
            catch
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// A five-character string is read as month and two-digit year and becomes the first day of
        /// that month. Any other string goes to DateTime.Parse with DefaultCulture.Culture.
        /// </summary>
        public static DateTime GetDateFromString(this string date)
        {
            // In debug mode a null or blank string throws here, before the try, so the catch below
            // never sees it. In release mode an alert is raised and execution continues to the
            // next check.
            if (string.IsNullOrWhiteSpace(date))
            {
                if (App.DebugMode)
                {
                    throw new ArgumentNullException(nameof(date), "Data é nula");
                }
                else
                {
                    MobileAlertManager.Alert("DateFormat.GetDateFromString", "Data é nula");
                }
            }

            // Falls back to today's date when IsNotNull reports the value as missing.
            if (!date.IsNotNull())
            {
                return GetDateTime();
            }

            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;

            try
            {
                // Example "03/24": GetMonth gives 3 and GetYear gives 24 + 2000 = 2024.
                // Subtracting one offsets the increment inside GetDateFormatted, so the result is
                // 1 March 2024.
                if (date.Length == 5)
                {
                    return GetDateFormatted(date.GetYear(), date.GetMonth() - 1, 1).Date;
                }
                return DateTime.Parse(date, Thread.CurrentThread.CurrentCulture);
            }
            catch (Exception e)
            {
                // In debug mode the parse failure propagates. In release mode it is alerted and
                // today's date is returned instead.
                if (App.DebugMode)
                {
                    throw;
                }
                else
                {
                    MobileAlertManager.Alert(e, "DateFormat.GetDateFromString", "Data é nula");
                }

                return GetDateTime();
            }
        }

        /// <summary>
        /// Rebuilds the value from year, month and day so the result carries no time. A failure
        /// returns today's date at midnight.
        /// </summary>
        public static DateTime GetDateWithoutTimeFromString(this string date)
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;

            try
            {
                DateTime dateTime = DateTime.Parse(date, Thread.CurrentThread.CurrentCulture);
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
            }
            catch
            {
                return DateTime.Now.Date;
            }
        }

        /// <summary>
        /// Reformats a date string to the short date pattern of DefaultCulture.Culture by passing a
        /// null format.
        /// </summary>
        public static string GetDateStringFormatted(this string date)
        {
            return GetDateStringFormatted(date, null);
        }

        /// <summary>
        /// Goes through the short date string first, so the time is dropped and the output looks
        /// like 2024-03-15.
        /// </summary>
        public static string GetDateStringFormattedToAPI(this DateTime date)
        {
            return GetDateStringFormatted(date, "yyyy-MM-dd");
        }

        /// <summary>
        /// Unlike the other overloads, null or empty input returns null instead of today's date.
        /// </summary>
        public static string GetDateStringFormattedToAPI(this string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                return null;
            }

            return GetDateStringFormatted(date, "yyyy-MM-dd");
        }

        /// <summary>
        /// Formats to the short date string and parses it back before applying the format, so only
        /// the date part reaches the output.
        /// </summary>
        public static string GetDateStringFormatted(this DateTime dateTime, string format)
        {
            return GetDateStringFormatted(GetDateFormatted(dateTime), format);
        }

        /// <summary>
        /// Parses with DefaultCulture.Culture and writes with the thread culture, which has just
        /// been set to the same culture. When parsing fails, the current date is formatted instead,
        /// so bad input is never reported.
        /// </summary>
        public static string GetDateStringFormatted(string date, string format)
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;

            // A null format means the short date pattern "d".
            if (format == null)
            {
                format = "d";
            }

            try
            {
                DateTime dateResult = DateTime.Parse(date, Thread.CurrentThread.CurrentCulture);
                return dateResult.ToString(format);
            }
            catch
            {
                DateTime dateResult = DateTime.Now.Date;
                return dateResult.ToString(format);
            }
        }

        /// <summary>
        /// Prefixes "20", so "24" becomes "2024".
        /// </summary>
        public static string GetYearFromLastNumbers(string year)
        {
            return "20" + year;
        }

        /// <summary>
        /// Drops the first two characters, so "2024" becomes "24". A string shorter than two
        /// characters makes Remove throw ArgumentOutOfRangeException.
        /// </summary>
        public static string GetLastNumbersFromYear(string year)
        {
            return year.Remove(0, 2);
        }

        public static string Date(this DateTime dateTime)
        {
            return GetDateFormatted(dateTime);
        }

        /// <summary>
        /// Writes a 24-hour time with seconds, e.g. 14:05:09. The colon in a custom pattern is the
        /// culture's time separator, so the culture set here decides it.
        /// </summary>
        public static string Time(this DateTime dateTime)
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            return dateTime.ToString("HH:mm:ss", Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Uses the short time pattern ("t") of DefaultCulture.Culture, without seconds.
        /// </summary>
        public static string TimeWithoutSeconds(this DateTime dateTime)
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            return dateTime.ToString("t", Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// TimeSpan.Days counts whole days truncated toward zero, so dateTime must be at least 24
        /// hours later. A difference of 23 hours gives 0 days and returns false.
        /// </summary>
        public static bool IsBiggerThan(this DateTime dateTime, DateTime anotherDate)
        {
            var dif = GetDateDifference(dateTime, anotherDate);

            if (dif.Days > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Because Days truncates toward zero, a dateTime up to just under 24 hours earlier still
        /// counts. For example, 10:00 against 20:00 on the same day is -10 hours, which is 0 days,
        /// so the method returns true.
        /// </summary>
        public static bool IsGreaterOrEqualThan(this DateTime dateTime, DateTime anotherDate)
        {
            var dif = GetDateDifference(dateTime, anotherDate);

            if (dif.Days >= 0)
                return true;

            return false;
        }

        /// <summary>
        /// The result is positive when dateTime is later than anotherDate.
        /// </summary>
        public static TimeSpan GetDateDifference(DateTime dateTime, DateTime anotherDate)
        {
            return dateTime - anotherDate;
        }

        /// <summary>
        /// Takes the whole days from dateTime to today's midnight, divides by 365.25 and floors.
        /// For example, 3653 days gives 10.0, so the age is 10; a future date gives a negative age.
        /// </summary>
        public static int Age(this DateTime dateTime)
        {
            return Convert.ToInt32(Math.Floor((GetDateTime() - dateTime).Days / 365.25));
        }

        /// <summary>
        /// AddMonths clamps to the last valid day, so 31 January becomes 28 or 29 February. The
        /// output uses the short date pattern.
        /// </summary>
        public static string GetNextMonth()
        {
            Thread.CurrentThread.CurrentCulture = DefaultCulture.Culture;
            DateTime dateToBeRepresented = DateTime.Now.AddMonths(1);
            return dateToBeRepresented.ToString("d", Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// No provider is passed, so the thread culture is used with the custom pattern, giving
        /// output such as 2024-03-15.
        /// </summary>
        public static string ToApiRequest(this DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// A five-character string is taken as "MM/yy", and the month is the first part. Otherwise
        /// "dd/MM/yyyy" is assumed and the month is the second part, so "15/03/2024" gives 3. Too
        /// few parts throw IndexOutOfRangeException; non-digits throw FormatException.
        /// </summary>
        public static int GetMonth(this string date)
        {
            var values = date.Split('/');
            if (date.Length == 5)
                return int.Parse(values[0]);
            else
                return int.Parse(values[1]);
        }

        /// <summary>
        /// "03/24" gives 24 + 2000 = 2024. "15/03/2024" gives 2024 from the third part.
        /// </summary>
        public static int GetYear(this string date)
        {
            var values = date.Split('/');
            if (date.Length == 5)
                return int.Parse(values[1]) + 2000;
            else
                return int.Parse(values[2]);
        }

        /// <summary>
        /// Drops the time by round-tripping through the short date string and GetDateFromString, so
        /// that method's debug and fallback behaviour applies here too.
        /// </summary>
        public static DateTime ClearTime(this DateTime dateTime)
        {
            return GetDateFromString(GetDateFormatted(dateTime));
        }

        /// <summary>
        /// Both ends start at today's date. THIS_MONTH widens them to the first and last day of the
        /// month, and THIS_YEAR to 1 January and 31 December. Any other period returns today for
        /// both ends.
        /// </summary>
        public static (DateTime startDate, DateTime endDate) GetDateTimesForPeriod(PeriodEnum period)
        {
            DateTime startDate = DateFormat.GetDateTime();
            DateTime endDate = DateFormat.GetDateTime();

            if (period == PeriodEnum.THIS_MONTH)
            {
                startDate = startDate.SetToFirstDayOfMonth();
                endDate = endDate.SetToLastDayOfMonth();
            }

            if (period == PeriodEnum.THIS_YEAR)
            {
                startDate = startDate.SetToFirstDayOfYear();
                endDate = endDate.SetToLastDayOfYear();
            }

            return (startDate, endDate);
        }

        public static int DaysInMonth(this DateTime dateTime)
        {
            return DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
        }

        /// <summary>
        /// Adds the days left in the month and keeps the time of day. For example, 10 February 2024
        /// adds 29 - 10 = 19 days and lands on 29 February.
        /// </summary>
        public static DateTime SetToLastDayOfMonth(this DateTime dateTime)
        {
            return dateTime.AddDays(DaysInMonth(dateTime) - dateTime.Day);
        }

        /// <summary>
        /// Subtracts Day - 1 days, so the 15th goes back 14 days to the 1st; the time of day is
        /// kept.
        /// </summary>
        public static DateTime SetToFirstDayOfMonth(this DateTime dateTime)
        {
            return dateTime.AddDays(-(dateTime.Day - 1));
        }

        /// <summary>
        /// Moves back Month - 1 months to January, then to its first day. The time of day is kept.
        /// </summary>
        public static DateTime SetToFirstDayOfYear(this DateTime dateTime)
        {
            dateTime = dateTime.AddMonths(-(dateTime.Month - 1));
            dateTime = dateTime.SetToFirstDayOfMonth();
            return dateTime;
        }

        /// <summary>
        /// Moves forward 12 - Month months to December, then to its last day. For example, 31 May
        /// becomes 31 December; the time of day is kept.
        /// </summary>
        public static DateTime SetToLastDayOfYear(this DateTime dateTime)
        {
            dateTime = dateTime.AddMonths(12 - dateTime.Month);
            dateTime = dateTime.SetToLastDayOfMonth();
            return dateTime;
        }

        public static bool IsToday(this DateTime dateTime)
        {
            return dateTime.Date == DateTime.Today;
        }

        /// <summary>
        /// True only when the calendar dates differ by exactly one day; the times are ignored.
        /// </summary>
        public static bool IsYesterday(this DateTime dateTime)
        {
            return DateTime.Today - dateTime.Date == TimeSpan.FromDays(1);
        }

        public static bool IsThisYear(this DateTime dateTime)
        {
            return dateTime.Year == GetDateTime().Year;
        }
        
        /// <summary>
        /// Parses through GetDateFromString, so its fallbacks and debug-mode exceptions apply. It
        /// then writes the short date, the literal text " às " and the long time pattern of the
        /// thread culture.
        /// </summary>
        public static string GetDateTimeFormatted(string date)
        {
            var dateTime = GetDateFromString(date);
            return string.Format("{0:d} às {0:T}", dateTime);
        }

        /// <summary>
        /// Converts a UTC time to the IANA zone "America/Sao_Paulo", which FindSystemTimeZoneById
        /// must be able to resolve on the running platform. ConvertTimeFromUtc throws
        /// ArgumentException when the input's Kind is Local.
        /// </summary>
        public static DateTimeOffset ToBrazil(this DateTime utcDateTime)
        {
            var timeInfo = TimeZoneInfo.FindSystemTimeZoneById("America/Sao_Paulo");
            return TimeZoneInfo.ConvertTimeFromUtc(utcDateTime, timeInfo);
        }
    }
}
