using Zaldaren.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.UI.Ribbon;

/// <summary>
/// Wraps a property change on several undo participants into one named undo step.
/// </summary>
public static class FormatterContextHelper
{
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
