/*
 * Converts sort-order modes to their localized resource strings and back, either for single values
 * or for sequences, for use in bindings. Unsupported input types throw ArgumentException, and
 * unmapped modes or strings throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Zaldaren.Wpf.Converters;

namespace ElbeLia.TeamMedia
{
    internal sealed class CompareModeLocalizingConverter : MarkupExtensionConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is CompareModes role)
            {
                return Convert(role);
            }

            if (value is IEnumerable<CompareModes> roles)
            {
                // Sequences are mapped lazily, so each element is converted only when the result
                // is enumerated.
                return roles.Select(Convert);
            }

            // Null also ends up here, because neither type pattern matches null.
            throw new ArgumentException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value is string localized)
            {
                return ConvertBack(localized);
            }

            if (value is IEnumerable<string> localizedRoles)
            {
                return localizedRoles.Select(ConvertBack);
            }

            throw new ArgumentException();
        }

        private string Convert(CompareModes role)
        {
            return role switch
            {
                CompareModes.AtoZ => Properties.Resources.SortAtoZ,
                CompareModes.ZtoA => Properties.Resources.SortZtoA,
                CompareModes.Newest => Properties.Resources.SortNewest,
                CompareModes.Oldest => Properties.Resources.SortOldest,
                CompareModes.Popularity => Properties.Resources.SortPopularity,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Matching uses ordinal, case-sensitive equality against the current resource strings, so
        /// text produced under another UI culture or with different casing does not map back. If
        /// two resources shared the same text, the first mode in this order would win.
        /// </summary>
        private CompareModes ConvertBack(string localizedRole)
        {
            if (localizedRole == Properties.Resources.SortAtoZ)
            {
                return CompareModes.AtoZ;
            }

            if (localizedRole == Properties.Resources.SortZtoA)
            {
                return CompareModes.ZtoA;
            }

            if (localizedRole == Properties.Resources.SortNewest)
            {
                return CompareModes.Newest;
            }

            if (localizedRole == Properties.Resources.SortOldest)
            {
                return CompareModes.Oldest;
            }

            if (localizedRole == Properties.Resources.SortPopularity)
            {
                return CompareModes.Popularity;
            }

            throw new ArgumentOutOfRangeException(nameof(localizedRole));
        }
    }
}
