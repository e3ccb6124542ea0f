/*
 * Orders trigger options that represent shape states.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal;

internal static class ShapeStateSortingExtensions
{
    public static IEnumerable<ITriggerOption> SortShapeStates(this IEnumerable<ITriggerOption> options)
    {
        // Sorting descending on the boolean puts options in the Custom editor group first. Within
        // each group, options are then ordered by display name with NaturalStringComparer.
        return options.OrderByDescending(option => option.EditorGroup.Equals(Resources.Custom))
            .ThenBy(option => option.DisplayName, new NaturalStringComparer());
    }
}
