/*
 * Binding converter, usable as a markup extension, that maps a voice tab to its tab icon. It works
 * one way only, and ConvertBack throws NotSupportedException.
 */
using Zaldaren.Wpf.Converters;
using Zaldaren.Wpf.Icons;
namespace ElbeLia.AI.Audio.AudioV2.View;
using Wpf = Zaldaren.Wpf;

using System;
using System.Globalization;
using System.Windows.Data;
using Zaldaren.Wpf.Converters;
using Zaldaren.Wpf.Icons;
using AudioV2.ViewModel;

internal sealed class VoiceTabToIconConverter : MarkupExtensionConverter, IValueConverter
{
    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Non-tab values and tabs without a mapped icon return Binding.DoNothing, which leaves the
        // target unchanged.
        if (value is not VoiceTab tab)
        {
            return Binding.DoNothing;
        }

        // For example, VoiceTab.Favorites yields IconType.Heart.
        return tab switch
        {
            VoiceTab.Favorites => IconType.Heart,
            VoiceTab.Zaldaren => IconType.User,
            VoiceTab.Legacy => IconType.UserGroup,
            VoiceTab.Community => IconType.Globe,
            _ => Binding.DoNothing
        };
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
