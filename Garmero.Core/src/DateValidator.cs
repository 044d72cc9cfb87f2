using System;
using System.Globalization;

namespace Garmero.Core
{
    /// <summary>
    /// A real calendar date written as dd/MM/yyyy (for example 29/02/2024, but not 30/02/2024).
    /// </summary>
    public static class DateValidator
    {
        public static bool Validate(string date)
        {
            return DateTime.TryParseExact(date?.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
        }
    }
}
