/*
 * Turns a flat list of variables into header-then-items runs, split on whether each variable's
 * type is BuildIn. The BuildIn group comes first. Each group starts with a header made from a
 * resource string, followed by its variables in input order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.Triggers.UI;

internal static class TriggerVariableItemGrouper
{
    public static T[] CreateGroupedVariableItems<T>(
        IEnumerable<IVariable> variables,
        Func<IVariable, T> itemFactory,
        Func<string, T> headerItemFactory)
    {
        // Array.IndexOf gives 0 for true and 1 for false, so the BuildIn group sorts first. A
        // group with no variables simply does not appear.
        var groupingMap = new[] { true, false };

        return variables
            .GroupBy(variable => variable.VariableType == Enums.VariableType.BuildIn)
            .OrderBy(grouping => Array.IndexOf(groupingMap, grouping.Key))
            .SelectMany(grouping =>
                new[] { headerItemFactory(grouping.Key ? Properties.Resources.Project : Properties.Resources.BuiltIn) }
                    .Concat(grouping.Select(itemFactory)))
            .ToArray();
    }
}
