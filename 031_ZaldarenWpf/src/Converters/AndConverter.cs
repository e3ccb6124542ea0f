/*
 * Multi-binding converter that returns false as soon as any bound value is a false boolean, and
 * true otherwise, so non-boolean values and an empty array both count as true; converting back
 * throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zaldaren.Wpf.Converters
{
    public sealed class AndConverter : MarkupExtensionConverter, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            foreach (object value in values)
            {
                if (value is bool b && b == false)
                {
                    return false;
                }
            }

            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
