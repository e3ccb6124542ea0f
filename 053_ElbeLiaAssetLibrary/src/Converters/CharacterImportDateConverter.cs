using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using ElbeLia.AssetLibrary.Internal;

namespace ElbeLia.AssetLibrary.Converters;

/// <summary>
/// Converters the <see cref="ReadOnlyObservableCollection{T}" /> or <see cref="CollectionViewGroup" /> of asset library items into
/// the <see cref="AssetLibraryItem.ImportedDateTime"/> as the oldest date time.
/// </summary>
internal sealed class CharacterImportDateConverter : IValueConverter
{
    /// <summary>
    /// Converts a value.
    /// </summary>
    /// <param name="value">The value produced by the binding source.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>The source representation of a <see cref="AssetLibraryItem.ImportedDateTime"/>.</returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // DateTime.MaxValue is the starting value for the minimum search; when nothing qualifies,
        // it is formatted and shown as the date.
        var date = DateTime.MaxValue;
        if (value is ReadOnlyObservableCollection<object> collection && collection.Count > 0)
        {
            // CollectionViewGroup ?
            if (collection.First() is CollectionViewGroup)
            {
                // When grouped, all subgroups are searched for the oldest item.
                return OldestDate(collection).ToString("g", culture);
            }


            // AssetLibraryItem
            foreach (var o in collection)
            {
                // Entries that are not AssetLibraryItem are skipped instead of stopping the loop.
                if (o is AssetLibraryItem item && item.ImportedDateTime < date)
                {
                    date = item.ImportedDateTime;
                }
            }
        }

        // The "g" format gives the short date and time in the binding culture, without seconds.
        return date.ToString("g", culture);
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

    private static DateTime OldestDate(ReadOnlyObservableCollection<object> items)
    {
        var oldest = DateTime.MaxValue;
        foreach (var o in items)
        {
            var d = o is CollectionViewGroup g ? OldestDate(g.Items)
                : o is AssetLibraryItem item ? item.ImportedDateTime
                : DateTime.MaxValue;
            if (d < oldest)
            {
                oldest = d;
            }
        }

        return oldest;
    }
}
