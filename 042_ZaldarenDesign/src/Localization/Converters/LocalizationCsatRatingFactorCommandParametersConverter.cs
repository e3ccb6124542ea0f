/*
 * Builds the parameter that LocalizationCsatRatingFactorCommand pattern-matches, from two
 * multi-binding values: the factor first, the checkbox state second.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Zaldaren.Design.Localization.ViewModel;

namespace Zaldaren.Design.Localization.Converters;

/// <summary>
/// Create a tuple combining the checkbox toggle and the contribution factor.
/// </summary>
public sealed class LocalizationCsatRatingFactorCommandParametersConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values == null || values.Length < 2)
        {
            return null;
        }

        // values[0] must unbox to the enum; a null or unset binding value throws here.
        var ratingFactor = (LocalizationCsatRatingFactor)values[0];
        var isChecked = values[1];

        // Anything other than a boxed true, including null, counts as unchecked.
        return (ratingFactor, isChecked is true);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // Only one-way binding is supported; any attempt to convert back throws.
        throw new NotSupportedException();
    }
}
