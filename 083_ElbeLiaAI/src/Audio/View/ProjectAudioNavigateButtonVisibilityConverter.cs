/*
 * Multi-value converter that turns three flags into a Visibility, checking them in order so the
 * first true flag decides.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ElbeLia.AI.Audio.View;

/// <summary>
/// Visible when any of the three values is true; collapsed otherwise.
/// </summary>
internal sealed class ProjectAudioNavigateButtonVisibilityConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Null or fewer than three values collapse the button; any values past the third are
        // ignored.
        if (values is null || values.Length < 3)
        {
            return Visibility.Collapsed;
        }

        // Non-bool values such as DependencyProperty.UnsetValue count as false, so an unresolved
        // binding leaves the button collapsed.
        if (values[0] is bool b1 && b1)
        {
            return Visibility.Visible;
        }

        if (values[1] is bool b2 && b2)
        {
            return Visibility.Visible;
        }

        if (values[2] is bool b3 && b3)
        {
            return Visibility.Visible;
        }

        return Visibility.Collapsed;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // One-way only.
        throw new NotSupportedException();
    }
}
