using System.Globalization;
using System.Windows.Data;
using ElbeLia.AI.Properties;
using Zaldaren.Wpf.Converters;
using System;

namespace ElbeLia.AI.Chat.UI.Converters;

/// <summary>
/// Formats a sound effect heading line for accessibility; when the line is null or empty,
/// only the label passed as the parameter is returned.
/// </summary>
public sealed class AudioLinkAccessibleNameConverter : MarkupExtensionConverter, IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A missing or non-string parameter becomes an empty label.
        string granularity = parameter as string ?? string.Empty;

        // Whitespace-only lines count as empty, so only the label is returned.
        if (value is not string effectLine || string.IsNullOrWhiteSpace(effectLine))
        {
            return granularity;
        }

        // The current UI culture is used, not the binding culture, so the result matches the
        // resource language.
        return string.Format(
            CultureInfo.CurrentUICulture,
            Resources.AiAudioPropertyValuePairFormat,
            granularity, effectLine);
    }

    /// <summary>
    /// One-way only; binding back throws.
    /// </summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => throw new System.NotSupportedException();
}
