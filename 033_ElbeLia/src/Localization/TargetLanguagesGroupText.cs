using System;
using System.Globalization;
using System.Windows.Data;
using ElbeLia.Properties;

namespace ElbeLia.Localization
{
    /// <summary>
    /// Formats the header text of a language group together with its item count.
    /// </summary>
    public class TargetLanguagesGroupText : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target. 
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding supplies two values: the first says whether the group holds recently
            // used languages and the second is its item count; with fewer than two the header is
            // left empty.
            if (value.Length < 2)
                return "";

            // An unset flag converts to false, so a missing first value yields the all-languages
            // header.
            string groupHeaderText = value[0] is IConvertible && System.Convert.ToBoolean(value[0]) 
                ? Resources.RecentlyUsed 
                : Resources.AllLanguages;

            var count = value[1] is IConvertible ? System.Convert.ToInt32(value[1]) : 0;

            return $"{groupHeaderText} ({count})"; 
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            // The header is display-only, so there is no conversion back to the sources.
            throw new System.NotSupportedException();
        }
    }
}
