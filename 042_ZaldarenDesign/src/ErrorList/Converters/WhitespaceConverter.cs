/*
 * One-way converter that strips whitespace from a bound string through the RemoveWhitespace
 * extension.
 */
namespace Zaldaren.Design.ErrorList.Converters;

using System;
using System.Globalization;
using System.Windows.Data;
using Zaldaren.Utility;

public sealed class WhitespaceConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var plainText = (string)value;

        // Null and empty strings skip RemoveWhitespace and are returned as they are; a non-string
        // value fails the cast.
        if (!string.IsNullOrEmpty(plainText))
        {
            return plainText.RemoveWhitespace();
        }

        return plainText;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
