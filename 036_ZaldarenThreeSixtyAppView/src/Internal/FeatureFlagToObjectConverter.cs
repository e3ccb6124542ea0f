/*
 * Binding converter returning `EnabledValue` or `DisabledValue` by whether the bound value is an
 * available feature; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.App.View.Internal
{
    /// <summary>
    /// FeatureFlagToObjectConverter
    /// </summary>
    internal sealed class FeatureFlagToObjectConverter : IValueConverter
    {

        public object? EnabledValue { get; set; }

        public object? DisabledValue { get; set; }

        public object? Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            var feature = value as global::Zaldaren.Configuration.IFeature;
            // Null, any non-`IFeature` value, and a feature whose `IsAvailable` is not true all
            // yield `DisabledValue`.
            return feature?.IsAvailable() != true ? this.DisabledValue : this.EnabledValue;
        }

        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
