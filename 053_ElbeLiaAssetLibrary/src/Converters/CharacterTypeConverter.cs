using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Metadata;

namespace ElbeLia.AssetLibrary.Converters;

/// <summary>
/// Converters the <see cref="ReadOnlyObservableCollection{T}" /> or <see cref="CollectionViewGroup" /> of asset library items into
/// a string
/// that represents the <see cref="AssetLibraryCharacterMetadata.Style" /> type.
/// </summary>
internal sealed class CharacterTypeConverter : IValueConverter
{
    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>The source representation of a <see cref="AssetLibraryCharacterMetadata.Style" />.</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is ReadOnlyObservableCollection<object> collection && collection.Count > 0)
        {
            // AssetLibraryItem? 
            if (collection.First() is AssetLibraryItem item)
            {
                // Returns null rather than an empty string when the first item has no character
                // metadata.
                return (item.Metadata as AssetLibraryCharacterMetadata)?.Style;
            }

            // CollectionViewGroup?
            if (collection.First() is CollectionViewGroup group)
            {
                // A nested group recurses, and the style of the first leaf item stands for the
                // whole group.
                return Convert(group.Items, targetType, parameter, culture);
            }
        }

        // An empty string is returned for anything that is not a non-empty collection, so the
        // bound text appears blank.
        return string.Empty;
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
