/*
 * A one-way WPF multi-value converter that takes a display name and a flag, and appends the
 * localized default suffix to the name when the flag is true.
 */
using System.Windows.Data;
using ElbeLia.Properties;
using Zaldaren.Wpf.Converters;
using System;

namespace ElbeLia.Localization.Converters
{
    internal class GlossaryAppendDefaultConverter : MarkupExtensionConverter, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null unless the first value is a string and the second a bool; fewer than
            // two values throws an index error.
            if (!(values[0] is string displayName) || !(values[1] is bool shouldDisplayIfDefault))
            {
                return null;
            }
            if (!shouldDisplayIfDefault)
            {
                return displayName;
            }
            return displayName + Resources.MultipleGlossarySpaceParenthesisDefaultSuffix;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion back is unsupported, so bindings using this must be one-way.
            throw new NotSupportedException();
        }
    }
}
