/*
 * Turns the first value of a WPF multi-binding into display text: a resource label for character
 * assets, or dimensions plus byte size for image assets, else an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AssetLibrary.Converters;

internal sealed class ImageDimensionsConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Only the first binding value is read; any others are ignored.
        if (values[0] is Internal.AssetLibraryItem item)
        {
            switch (item.Metadata)
            {
                case Metadata.AssetLibraryCharacterMetadata characterMetadata:
                    switch (characterMetadata.Configuration.CharacterType)
                    {
                        case CharacterType.Illustrated:
                            // Illustrated characters whose id starts with "realistic" (ordinal,
                            // case-sensitive) get the modern label instead.
                            if (characterMetadata.Configuration.CharacterId.StartsWith("realistic", StringComparison.Ordinal))
                            {
                                return Properties.Resources.CharacterTypeModern;
                            }
                            return Properties.Resources.CharacterTypeIllustrated;

                        case CharacterType.Photographic:
                            return Properties.Resources.CharacterTypePhotographic;
                    }

                    // Any other character type falls through to the empty string.
                    break;
                case Metadata.AssetLibraryImageMetadata img:
                    // A 1920 by 1080 image gives "1920x1080", two spaces, then the formatted byte
                    // size.
                    return $"{img.Dimensions.Width}x{img.Dimensions.Height}  {ShlWapi.StrFormatByteSize(item.NumberOfBytes)}";
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// One-way only; a two-way binding would throw here.
    /// </summary>
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
