/*
 * Turns a VoiceTab value into its localized tab caption for WPF bindings. A value that is not a
 * VoiceTab, or a tab missing from the switch, yields Binding.DoNothing, so the target keeps its
 * current value.
 */
using System.Globalization;
using System.Windows.Data;
using ElbeLia.AI.Audio.AudioV2.ViewModel;
using ElbeLia.AI.Properties;
using Zaldaren.Wpf.Converters;
using System;

namespace ElbeLia.AI.Audio.AudioV2.View
{
    internal sealed class VoiceTabToNameConverter : MarkupExtensionConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not VoiceTab tab)
            {
                return Binding.DoNothing;
            }

            return tab switch
            {
                VoiceTab.Favorites => Resources.AiVoiceTabFavorites,
                VoiceTab.Zaldaren => Resources.AiVoiceTabZaldaren,
                VoiceTab.Legacy => Resources.AiVoiceTabLegacy,
                VoiceTab.Community => Resources.AiVoiceTabCommunity,
                _ => Binding.DoNothing,
            };
        }

        /// <summary>
        /// The converter works one way only: a two-way binding through it throws
        /// NotSupportedException when the target pushes a value back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
