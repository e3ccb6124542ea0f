using Zaldaren.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.UI.Ribbon;

/// <summary>
/// Reads the value several undo participants share, and wraps a property change on them into one
/// named undo step.
/// </summary>
public static class FormatterContextHelper
{
    /// <summary>
    /// The value all of <paramref name="collection"/> share; <paramref name="mixedValue"/> when they
    /// differ, <paramref name="emptyValue"/> when there are none.
    /// </summary>
    public static TValue GetContextValue<TCollection, TValue>(
        IReadOnlyList<TCollection>? collection,
        Func<TCollection, TValue> valueGetter,
        TValue mixedValue,
        TValue emptyValue)
    {
        if (collection == null || !collection.Any())
        {
            return emptyValue;
        }

        var values = collection.Select(valueGetter).Distinct().Take(2).ToList();
        return values.Count == 1 ? values[0] : mixedValue;
    }

    public static void SetContextValue<TCollection, TValue>(
        IReadOnlyList<TCollection>? collection,
        TValue value,
        string actionName,
        Action<TCollection, TValue> valueSetter)
        where TCollection : IUndoGroupParticipant
    {
        // Null or empty input does nothing, so no empty undo group is opened.
        if (collection == null || !collection.Any())
        {
            return;
        }

        using (FormatterContext.BeginUndoGrouping(actionName))
        {
            foreach (TCollection t in collection)
            {
                // Registration comes before the setter so the undo entry holds the value from
                // before the change.
                t.RegisterUndo(actionName);
                valueSetter(t, value);
            }
        }
    }
}
