/*
 * Multi-value converter that tells whether a collection view group contains the current
 * ProjectAudio; it needs exactly two values, with the group first, and returns false for anything
 * else.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ElbeLia.AI.Audio.View;

internal class GroupContainsCurrentAudioConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values.Length == 2)
        {
            if (values[0] is CollectionViewGroup group && values[1] is ViewModel.ProjectAudio currentAudio)
            {
                // The match is by reference, so an equal but separate instance does not count.
                return group.Items.OfType<ViewModel.ProjectAudio>().Any(audio => ReferenceEquals(audio, currentAudio));
            }
        }

        return false;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
