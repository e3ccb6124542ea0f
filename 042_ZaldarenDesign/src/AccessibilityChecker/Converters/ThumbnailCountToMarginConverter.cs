/*
 * Binding converter that turns a thumbnail count into a margin. A count of 2 or 3 widens the right
 * and bottom sides by 30 per thumbnail (60 or 90), and any other count gets 30 all round.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System;

namespace Zaldaren.Design.AccessibilityChecker.Converters;

public sealed class ThumbnailCountToMarginConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Input that isn't an int yields an empty string rather than a Thickness.
        if (value is not int count)
            return string.Empty;

        return count switch
        {
            2 => new Thickness(30, 30, 60, 60),
            3 => new Thickness(30, 30, 90, 90),
            _ => new Thickness(30)
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
