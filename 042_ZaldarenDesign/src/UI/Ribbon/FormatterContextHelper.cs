using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.UI.Ribbon;

/// <summary>
/// Reads and writes one value across the items of a formatter context (the appearances or shapes
/// it formats): the shared value of all items, and a change made to all of them as one undo step.
/// </summary>
public static class FormatterContextHelper
{
    /// <summary>
    /// The value all <paramref name="items"/> share; <paramref name="mixedValue"/> when they differ,
    /// <paramref name="emptyValue"/> when there are none.
    /// </summary>
    public static TValue GetContextValue<TItem, TValue>(IEnumerable<TItem> items, Func<TItem, TValue> selector, TValue mixedValue, TValue emptyValue)
    {
        var values = items?.Select(selector).Distinct().Take(2).ToList();
        if (values == null || values.Count == 0)
        {
            return emptyValue;
        }

        return values.Count == 1 ? values[0] : mixedValue;
    }

    /// <summary>
    /// Sets <paramref name="value"/> on every one of <paramref name="items"/> through
    /// <paramref name="apply"/>, in one undo step named <paramref name="actionName"/>.
    /// </summary>
    public static void SetContextValue<TItem, TValue>(IEnumerable<TItem> items, TValue value, string actionName, Action<TItem, TValue> apply)
    {
        if (items == null)
        {
            return;
        }

        var undoManager = ProjectFile.Current?.UndoManager;
        if (undoManager == null)
        {
            foreach (var item in items)
            {
                apply(item, value);
            }

            return;
        }

        using (var undoGroup = undoManager.BeginUndoGrouping(actionName))
        {
            foreach (var item in items)
            {
                undoGroup.Add(item);
                apply(item, value);
            }
        }
    }
}
