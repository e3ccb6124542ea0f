using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Metadata;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AssetLibrary.Converters;

/// <summary>
/// Converters the <see cref="ReadOnlyObservableCollection{T}" /> or <see cref="CollectionViewGroup" /> of asset library items
/// into
/// and <see cref="AssetLibraryCharacterMetadata.Configuration" /> path to an asset.
/// </summary>
internal sealed class CharacterHeroImageConverter : IValueConverter
{
    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>The source representation of a <see cref="ICharacterConfiguration" />.</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The grouped view passes ReadOnlyObservableCollection<object>; any other shape, or an
        // empty group, yields null and no image.
        if (value is ReadOnlyObservableCollection<object> collection && collection.Count > 0)
        {
            // AssetLibraryItem
            if (collection.First() is AssetLibraryItem item && item.Metadata is AssetLibraryCharacterMetadata metadata)
            {
                // Only the first item's configuration is used, as a 256-size chest shot, so the
                // group preview depends on item order.
                return AssetLibraryCharacterMetadata.HeroImageSourceForConfiguration(metadata.Configuration, 256, CropType.ChestShot);

            }

            // CollectionViewGroup?
            if (collection.First() is CollectionViewGroup group)
            {
                // A nested group recurses into its sub-items until a leaf item is reached.
                return Convert(group.Items, targetType, parameter, culture);
            }
        }

        return null;
    }

    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value that is produced by the binding target.</param>
    /// <param name="targetType">The type to convert to.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>A converted value. If the method returns <see langword="null" />, the valid null value is used.</returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        value;
}
