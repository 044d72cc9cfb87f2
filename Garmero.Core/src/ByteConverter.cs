/*
 * Converts a byte count into a size in KB, MB, GB or TB for display. Each ToXX method divides by
 * its unit. Convert tries the units from smallest to largest and keeps the first one whose value
 * is below 1024. ConvertToString appends the unit label to that number.
 */
using System;

namespace Garmero.Core;

public class ByteConverter
{
    public static double Kilobyte = 1024;
    public static double Megabyte = 1048576;
    public static double Gigabyte = 1073741824;
    public static double Terabyte = 1099511627776;

    public static double ToKB(long value)
    {
        // KB values round up rather than to two decimals. A single byte gives 1 KB, and 0 gives 0.
        return Math.Ceiling(value / Kilobyte);
    }

    public static double ToMB(long value)
    {
        return Math.Round(value / Megabyte, 2);
    }

    public static double ToGB(long value)
    {
        return Math.Round(value / Gigabyte, 2);
    }

    public static double ToTB(long value)
    {
        return Math.Round(value / Terabyte, 2);
    }

    /// <summary>
    /// The threshold is Kilobyte (1024) at every level, so a unit is chosen only while its value
    /// stays below 1024. For example, 1,500,000 bytes gives ToKB = ceil(1464.84) = 1465, which is
    /// not below 1024. ToMB then gives round(1.43, 2) = 1.43, so the result is (1.43, "MB").
    /// </summary>
    public static Tuple<double, string> Convert(long value)
    {
        var convertedValue = ToKB(value);
        if (convertedValue < Kilobyte)
        {
            return Tuple.Create(convertedValue, "KB");
        }

        convertedValue = ToMB(value);
        if (convertedValue < Kilobyte)
        {
            return Tuple.Create(convertedValue, "MB");
        }

        convertedValue = ToGB(value);
        if (convertedValue < Kilobyte)
        {
            return Tuple.Create(convertedValue, "GB");
        }

        // Anything of 1024 GB or more falls through to TB, with no upper cap.
        return Tuple.Create(ToTB(value), "TB");
    }

    public static string ConvertToString(long value)
    {
        var convertedResult = Convert(value);
        // Uses the double's default formatting under the current culture, with no space before the
        // unit, for example "1.43MB".
        return convertedResult.Item1 + convertedResult.Item2;
    }
}
