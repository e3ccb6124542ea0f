/*
 * Binding converter that yields true when the bound value is an instance of the Type given as the
 * converter parameter; it has no reverse conversion.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

[ValueConversion(typeof(Type), typeof(bool), ParameterType = typeof(Type))]
public class InstanceTypeConverter : IValueConverter
{
    /// <summary>
    /// The parameter must be a Type or the cast throws; a null value yields false.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => ((Type)parameter).IsInstanceOfType(value);

    /// <summary>
    /// Returning UnsetValue tells WPF that no source value is produced.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => DependencyProperty.UnsetValue;
}
