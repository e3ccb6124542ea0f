/*
 * Lists and checks shape and player-button state names, and applies a change-state trigger's
 * operator and state name from the model. State names from a shape's categories are merged into
 * one sorted, case-insensitive set that the listing and checking methods share.
 * ApplyChangeShapeState resolves the name against the operator and the kind of target before
 * storing it, and may pass the name to the target shape to add.
 */
using System.Linq;
using System;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class ShapeStateTriggerHelper
{
    /// <summary>
    /// Built-in state names that are valid for ChangeShapeState.
    /// </summary>
    private static readonly HashSet<string> AssignableBuiltInStateNames =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "Normal",
            "Hover",
            "Down",
            "Visited",
            "Disabled",
            "Selected",
            "Hidden",
        };

    /// <summary>
    /// Shapes without states give null, and so do shapes whose states are empty or are only Normal,
    /// leaving such lists out.
    /// </summary>
    internal static string[] GetStateNames(IShape shape)
    {
        if (shape is not { SupportsStates: true })
            return null;

        var names = GetFlattenedStateNames(shape);
        return ShouldOmitStateNamesFromContext(names) ? null : names;
    }

    internal static string[] GetPlayerButtonStateNames() =>
        TriggerPlayerControls.StatesForPlayerControls
            .Select(state => state.Key)
            .ToArray();

    internal static bool HasStateName(IShape shape, string stateName)
    {
        if (string.IsNullOrEmpty(stateName))
            return false;

        var names = GetFlattenedStateNames(shape);
        if (names == null)
            return false;

        return names.Any(name => name.Equals(stateName, StringComparison.OrdinalIgnoreCase));
    }

    internal static bool IsValidShapeStateName(IShape shape, string stateName)
    {
        if (string.IsNullOrEmpty(stateName))
            return false;

        // A name is accepted if the shape has it or if it is one of the built-in names above, even
        // when the shape does not have it yet.
        return HasStateName(shape, stateName) || AssignableBuiltInStateNames.Contains(stateName);
    }

    internal static bool IsValidPlayerButtonStateName(string stateName)
    {
        if (string.IsNullOrEmpty(stateName))
            return false;

        return GetPlayerButtonStateNames().Any(name => name.Equals(stateName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The first player-control state is the default, so this depends on that list not being empty.
    /// </summary>
    internal static string GetDefaultPlayerButtonStateName() => GetPlayerButtonStateNames()[0];

    internal static string[] FlattenStateNames(IDictionary<string, IEnumerable<string>> stateNamesByCategory)
    {
        if (stateNamesByCategory == null || stateNamesByCategory.Count == 0)
            return Array.Empty<string>();

        // Null categories count as empty, and duplicates differing only in case keep one spelling;
        // for example, Hover, Normal, normal and Zed give Hover, Normal, Zed.
        return stateNamesByCategory.Values
            .SelectMany(category => category ?? Array.Empty<string>())
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
            .ToArray();
    }

    internal static void ApplyChangeShapeState(ITriggerBase trigger, TriggerModel triggerModel)
    {
        if (triggerModel.ShapeStateName == null && triggerModel.SetStateOperator == null)
            return;

        var data = trigger.Data;
        // Values missing from the model come from the trigger's current data, so a change of only
        // the operator is checked against the stored name.
        var effectiveOperator = triggerModel.SetStateOperator ?? data.SetStateOperator;
        var resolvedStateName = triggerModel.ShapeStateName ?? data.SetShapeStateName;

        // A toggle operator needs a toggle state, so any other name is replaced by the default
        // toggle state.
        if (effectiveOperator == StateOperators.NOTAssignment && !ShapeStatesHelpers.IsToggleState(resolvedStateName))
            resolvedStateName = ShapeStatesHelpers.DefaultToggleShape;

        if (TriggerPlayerControls.IsPlayerControlGuid(data.FrameStateGuid))
        {
            if (!string.IsNullOrEmpty(resolvedStateName) && !IsValidPlayerButtonStateName(resolvedStateName))
                resolvedStateName = GetDefaultPlayerButtonStateName();
        }
        else if (!string.IsNullOrEmpty(resolvedStateName))
        {
            // For shape targets, a name the shape does not yet have is passed to AddStateIfNeeded;
            // player-control targets skip this and only swap invalid names for the default.
            var shape = trigger.FindShape(data.SetShapeStateGuid);
            if (shape != null && !HasStateName(shape, resolvedStateName))
                shape.AddStateIfNeeded(resolvedStateName);
        }

        // Only values the model supplied are written; a name resolved from stored data is used for
        // the checks above but not written back.
        if (triggerModel.SetStateOperator.HasValue)
            data.SetStateOperator = triggerModel.SetStateOperator.Value;

        if (triggerModel.ShapeStateName != null)
            data.SetShapeStateName = resolvedStateName ?? string.Empty;
    }

    private static string[] GetFlattenedStateNames(IShape shape)
    {
        return FlattenStateNames(shape.GetAllStateNames());
    }

    private static bool ShouldOmitStateNamesFromContext(string[] stateNames)
    {
        return stateNames.Length == 0 || stateNames.All(name => name.Equals("Normal", StringComparison.OrdinalIgnoreCase));
    }
}
