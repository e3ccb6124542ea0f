/*
 * Orders items by the selected sorting and falls back to a second sorting on ties. Each item is
 * mapped to a comparand of type T, from which its publish time and last-used time are taken.
 * Last-used times are cached per comparand for the comparer's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal sealed class ItemComparer<T> : IComparer<IItem>
{
    private readonly ISortingSelection sortingSelection;
    private readonly ISortingViewOptions viewOptions;
    private readonly Func<IItem, T> getComparandFunc;
    private readonly Func<T, DateTimeOffset> getPublishedAtFunc;
    private readonly Func<T, DateTimeOffset> getLastUsedFunc;

    /// <summary>
    /// Filled on the first lookup and never cleared, so the comparer keeps the first last-used time
    /// it read for each comparand. T must work as a dictionary key.
    /// </summary>
    private readonly Dictionary<T, DateTimeOffset> lastUsedCache;

    public ItemComparer(ISortingSelection sortingSelection, ISortingViewOptions viewOptions, Func<IItem, T> getComparandFunc, Func<T, DateTimeOffset> getPublishedAtFunc, Func<T, DateTimeOffset> getLastUsedFunc)
    {
        this.sortingSelection = sortingSelection;
        this.viewOptions = viewOptions;
        this.getComparandFunc = getComparandFunc;
        this.getPublishedAtFunc = getPublishedAtFunc;
        this.getLastUsedFunc = getLastUsedFunc;
        
        lastUsedCache = new();
    }

    public int Compare(IItem x, IItem y)
    {
        int result = CompareToCore(x, y, sortingSelection.Selected);
        // The fallback runs only on a tie, and only when it differs from the selected sorting, so
        // the same comparison is not repeated.
        return result != 0 || sortingSelection.Selected == viewOptions.FallbackSorting ? result : CompareToCore(x, y, viewOptions.FallbackSorting);
    }

    private int CompareToCore(IItem x, IItem y, Sorting sorting)
    {
        // Comparands are fetched for every sorting, including Alphabetical, which does not use
        // them.
        T comparandOfX = getComparandFunc(x);
        T comparandOfY = getComparandFunc(y);
        
        switch (sorting)
        {
            case Sorting.Alphabetical:
                // Culture-aware comparison. StringSort places hyphens, apostrophes and other
                // non-alphanumeric symbols before alphanumeric characters.
                return string.Compare(x.SortingText, y.SortingText, CultureInfo.CurrentCulture, CompareOptions.StringSort);
            
            case Sorting.PublishDate:
                // y is compared to x, so newer dates sort first: if y is later, the result is
                // positive and x goes after y.
                return getPublishedAtFunc(comparandOfY).CompareTo(getPublishedAtFunc(comparandOfX));

            case Sorting.RecentlyUsed:
                if (!lastUsedCache.TryGetValue(comparandOfX, out var lastUsedByX))
                {
                    lastUsedByX = getLastUsedFunc(comparandOfX);
                    lastUsedCache[comparandOfX] = lastUsedByX;
                }
                
                if (!lastUsedCache.TryGetValue(comparandOfY, out var lastUsedByY))
                {
                    lastUsedByY = getLastUsedFunc(comparandOfY);
                    lastUsedCache[comparandOfY] = lastUsedByY;
                }
                
                // Uses the same reversed order, so the most recently used item comes first.
                return lastUsedByY.CompareTo(lastUsedByX);
            
            default:
                // Reached for any unknown enum value, whether it is the selected sorting or the
                // fallback.
                throw new ArgumentOutOfRangeException(nameof(sorting), sorting, "Unexpected enum value");
        }
    }
}
