/*
 * Converts between enum values and the text shown in the UI, and formats playback times. Enum text
 * is the member's Description attribute when it has one, otherwise its name. FillComboWithEnum
 * lists these texts and GetValue maps a text back to its member, so both stay in step through
 * GetDescription. TimeToString picks its fields from the total duration, so every time shown for
 * one clip has the same shape.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Zaldaren.Video.Design;

internal sealed class TypeToUiConverter
{
    #region Public Methods

    /// <summary>
    /// excludeItems is one string searched ordinally, and a member is left out when its text occurs
    /// anywhere in it. For example, "Mono,Stereo" drops both Mono and Stereo, and would also drop a
    /// member whose text is only "Ster".
    /// </summary>
    public static void FillComboWithEnum(ComboBox combo, Type myEnum, string excludeItems)
    {
        combo.Items.Clear();
        var names = Enum.GetNames(myEnum);
        for (var i = 0; i <= names.GetUpperBound(0); i++)
        {
            var desc = GetDescription((Enum)Enum.Parse(myEnum, names[i]));
            if (string.IsNullOrEmpty(excludeItems) || !excludeItems.Contains(desc, StringComparison.Ordinal))
            {
                _ = combo.Items.Add(desc);
            }
        }
    }

    /// <summary>
    /// value must be a single defined member, because its field is looked up by the member's name.
    /// </summary>
    public static string GetDescription(Enum value)
    {
        var descriptionAttributes =
            (DescriptionAttribute[])value.GetType().GetField(value.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false);
        return descriptionAttributes.Length == 0 ? value.ToString() : descriptionAttributes[0].Description;
    }

    /// <summary>
    /// Compares each member's text exactly and case-sensitively, returning the first match, or null
    /// when nothing matches.
    /// </summary>
    public static Enum GetValue(Type enumType, string description)
    {
        var names = Enum.GetNames(enumType);
        for (var i = 0; i <= names.GetUpperBound(0); i++)
        {
            if (GetDescription((Enum)Enum.Parse(enumType, names[i])) == description)
            {
                return (Enum)Enum.Parse(enumType, names[i]);
            }
        }

        return null;
    }

    #endregion Public Methods

    #region Private Properties

    private static string CultureTimeSeparator =>
        DateTimeFormatInfo.CurrentInfo == null ? ":" : DateTimeFormatInfo.CurrentInfo.TimeSeparator;

    #endregion Private Properties

    #region Time and Integers

    /// <summary>
    /// The format depends on the duration, not on the time. With a 1:05:00 duration, 90500 ms gives
    /// 00, 01, 30 joined by the culture's time separator, followed by 500 when milliseconds are
    /// kept. Milliseconds use that same separator, not a decimal point. Only the Hours component is
    /// read, so whole days are not shown.
    /// </summary>
    public static string TimeToString(float timeMilliseconds, float durationMilliseconds, bool truncateMilliseconds)
    {
        var time = TimeSpan.FromMilliseconds(timeMilliseconds);
        var duration = TimeSpan.FromMilliseconds(durationMilliseconds);

        if (!truncateMilliseconds)
        {
            if (duration.Hours > 0)
            {
                return
                    $"{time.Hours:00}{CultureTimeSeparator}{time.Minutes:00}{CultureTimeSeparator}{time.Seconds:00}{CultureTimeSeparator}{time.Milliseconds:000}";
            }

            if (duration.Minutes > 0)
            {
                return
                    $"{time.Minutes:00}{CultureTimeSeparator}{time.Seconds:00}{CultureTimeSeparator}{time.Milliseconds:000}";
            }

            return $"{time.Seconds:00}{CultureTimeSeparator}{time.Milliseconds:000}";
        }

        if (duration.Hours > 0)
        {
            return $"{time.Hours:00}{CultureTimeSeparator}{time.Minutes:00}{CultureTimeSeparator}{time.Seconds:00}";
        }

        if (duration.Minutes > 0)
        {
            return $"{time.Minutes:00}{CultureTimeSeparator}{time.Seconds:00}";
        }

        return $"{time.Seconds:00}";
    }

    #endregion Time and Integers
}
