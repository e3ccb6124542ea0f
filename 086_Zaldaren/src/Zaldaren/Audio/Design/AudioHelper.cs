/*
 * Provides static helpers for an audio editor: a check for whether a file is locked, a cached test
 * of the operating system's major version, and time formatting. Every TimeToString overload
 * converts its input to a TimeSpan and goes through the TimeSpan overload. That overload first
 * rounds to the requested number of millisecond digits, so FormatMilliseconds can cut the padded
 * value without losing anything. Separators come from the current culture.
 */
using System.Globalization;
using System.IO;

using Zaldaren.Audio.Properties;
using Zaldaren.Drawing;

using System;

namespace Zaldaren.Audio.Design;

using Resources = Zaldaren.Audio.Properties.Resources;

public  sealed class AudioHelper
{
    public static string IsFileInUseStr(string filename)
    {
        return IsFileInUse(filename) ? Resources.YesCaps : Resources.NoCaps;
    }

    /// <summary>
    /// A missing file counts as not in use. Otherwise any exception while opening the file for
    /// writing, such as a sharing lock or denied access, counts as in use.
    /// </summary>
    public static bool IsFileInUse(string filename)
    {
        if (!File.Exists(filename))
        {
            return false;
        }

        try
        {
            using (File.OpenWrite(filename))
            {
                return false;
            }
        }
        catch
        {
            return true;
        }
    }

    /// <summary>
    /// Cached major version of the operating system. The value -1 means not read yet, and the first
    /// IsVista call fills it in.
    /// </summary>
    private static int osmajor = -1;

    public static bool IsVista
    {
        get
        {
            if (osmajor == -1)
            {
                osmajor = System.Environment.OSVersion.Version.Major;
            }

            return osmajor >= 6;
        }
    }

    public enum MillisecondDigitCount
    {
        One = 1,
        Two = 2,
        Three = 3
    }

    public static bool showthousands = false;

    /// <summary>
    ///   Converts time in milliseconds to string representation.
    /// </summary>
    /// <param name="milliseconds">Time in milliseconds.</param>
    /// <param name="millisecondDigits">Number of milliseconds digits in the string representation.</param>
    /// <returns>Time in m:ss.ttt format.</returns>
    public static string TimeToString(long milliseconds, MillisecondDigitCount millisecondDigits = MillisecondDigitCount.Two)
    {
        var timeSpan = TimeSpan.FromMilliseconds(milliseconds);
        return TimeToString(timeSpan, millisecondDigits);
    }

    /// <summary>
    ///   Converts time in milliseconds to string representation.
    /// </summary>
    /// <param name="milliseconds">Time in milliseconds.</param>
    /// <returns>Time in m:ss.ttt format.</returns>
    public static string TimeToString(double milliseconds)
    {
        // Narrowing to float keeps whole milliseconds exact only up to 2^24 ms, about 4.66 hours.
        return TimeToString((float)milliseconds);
    }

    /// <summary>
    ///   Converts time in milliseconds to string representation.
    /// </summary>
    /// <param name="milliseconds">Time in milliseconds.</param>
    /// <returns>Time in m:ss.ttt format.</returns>
    public static string TimeToString(float milliseconds)
    {
        var timeSpan = TimeSpan.FromMilliseconds(milliseconds);
        return TimeToString(timeSpan, MillisecondDigitCount.Two);
    }

    private static string CultureTimeSeparator
    {
        get { return DateTimeFormatInfo.CurrentInfo == null ? ":" : DateTimeFormatInfo.CurrentInfo.TimeSeparator; }
    }

    private static string CultureDecimalSeparator
    {
        get
        {
            return NumberFormatInfo.CurrentInfo == null ? "." : NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        }
    }

    /// <summary>
    ///   Converts represented time in time span to string representation.
    /// </summary>
    /// <param name="timeSpan">Time as time span.</param>
    /// <param name="millisecondDigits">Number of milliseconds digits in the string representation.</param>
    /// <returns>Time in m:ss.ttt format.</returns>
    public static string TimeToString(TimeSpan timeSpan, MillisecondDigitCount millisecondDigits = MillisecondDigitCount.Two)
    {
        // Rounding happens before the parts are split out. For example, with two digits 1234.567
        // ms becomes Math.Round(123.4567) × 10 = 1230 and prints as "01.23". Math.Round rounds
        // halves to even, so 1235 becomes 1240 and 1245 also becomes 1240.
        timeSpan = TimeSpan.FromMilliseconds((long)Round(timeSpan.TotalMilliseconds, millisecondDigits));

        // TimeSpan.Hours runs from 0 to 23, and days are not shown. Below an hour the hours field
        // is left out, and below a minute the minutes field is left out too.
        if (timeSpan.Hours > 0)
        {
            return $"{timeSpan.Hours:00}{CultureTimeSeparator}{timeSpan.Minutes:00}{CultureTimeSeparator}{timeSpan.Seconds:00}{CultureDecimalSeparator}{FormatMilliseconds(timeSpan.Milliseconds, millisecondDigits)}";
        }

        if (timeSpan.Minutes > 0)
        {
            return $"{timeSpan.Minutes:00}{CultureTimeSeparator}{timeSpan.Seconds:00}{CultureDecimalSeparator}{FormatMilliseconds(timeSpan.Milliseconds, millisecondDigits)}";
        }

        return $"{timeSpan.Seconds:00}{CultureDecimalSeparator}{FormatMilliseconds(timeSpan.Milliseconds, millisecondDigits)}";
    }

    /// <summary>
    /// Three digits truncate the fractional milliseconds instead of rounding them. The int cast
    /// limits the input to about 24.8 days.
    /// </summary>
    private static int Round(double milliseconds, MillisecondDigitCount millisecondDigits)
    {
        switch (millisecondDigits)
        {
            case MillisecondDigitCount.One:
                return (int)(Math.Round(milliseconds / 100, 0) * 100);

            case MillisecondDigitCount.Two:
                return (int)(Math.Round(milliseconds / 10, 0) * 10);

            case MillisecondDigitCount.Three:
                return (int)milliseconds;

            default:
                throw new ArgumentOutOfRangeException("millisecondDigits");
        }
    }

    /// <summary>
    /// Pads to three digits and keeps the leading ones. For example, 230 becomes "230", then "23",
    /// and 5 becomes "005", then "00". The digits cut off are already zero after Round.
    /// </summary>
    private static string FormatMilliseconds(int milliseconds, MillisecondDigitCount millisecondDigits)
    {
        return milliseconds.ToString("000").Substring(0, (int)millisecondDigits);
    }

    /// <summary>
    /// The input is in seconds and is scaled by 1000 to milliseconds.
    /// </summary>
    public static string RulerTimeToString(float time, MillisecondDigitCount millisecondDigits = MillisecondDigitCount.Two )
    {
        return TimeToString(TimeSpan.FromMilliseconds(time * 1000), millisecondDigits);
    }
}
