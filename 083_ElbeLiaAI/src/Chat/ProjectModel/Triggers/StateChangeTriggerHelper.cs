/*
 * Copies the "OnStateChange" settings of a chat-side TriggerModel onto a trigger's data. Apply
 * either clears all state fields, when the trigger's event is something else, or overwrites only
 * the fields the model supplies. Shape ids are resolved to shape Guids, first on the given slide
 * and then project-wide. State include and "are/not" text are parsed into enums, with extra
 * aliases accepted for the latter.
 */
using System.Linq;
using System;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using static ElbeLia.Story;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class StateChangeTriggerHelper
{
    internal static void Apply(ITriggerBase trigger, TriggerModel triggerModel, ISlideBase slideBase, ProjectModelHelper projectModelHelper)
    {
        // The event is read from the trigger data, not the model, so the model's event must
        // already be applied before this call.
        if (!string.Equals(trigger.Data.OnStringEvent, "OnStateChange", StringComparison.OrdinalIgnoreCase))
        {
            trigger.Data.StateName = TriggerDefaults.Shape.StateName;
            trigger.Data.StatesObjectsGuids.Clear();
            trigger.Data.StateInclude = default;
            trigger.Data.StatesAreNot = default;
            return;
        }

        // A model with none of the four state fields leaves existing state settings untouched.
        if (triggerModel.StateName is null &&
            triggerModel.StateObjectIds is null &&
            triggerModel.StateInclude is null &&
            triggerModel.StatesAreNot is null)
        {
            return;
        }

        if (triggerModel.StateName is not null)
        {
            trigger.Data.StateName = triggerModel.StateName;
        }

        if (triggerModel.StateObjectIds is not null)
        {
            SetStateObjectIds(trigger, triggerModel.StateObjectIds, slideBase, projectModelHelper);
        }
        else if (trigger.Data.StatesObjectsGuids.Count == 0)
        {
            string? sourceId = triggerModel.SourceId ?? projectModelHelper.GetTriggerSourceId(trigger);
            if (!string.IsNullOrEmpty(sourceId))
            {
                SetStateObjectIds(trigger, [sourceId], slideBase, projectModelHelper);
            }
        }

        if (!string.IsNullOrWhiteSpace(triggerModel.StateInclude) &&
            TryParseStateInclude(triggerModel.StateInclude?.Trim(), out TriggerWizardInclude include))
        {
            trigger.Data.StateInclude = include;
        }

        // Unparseable text is ignored rather than reported, so the previous enum value stays.
        if (!string.IsNullOrWhiteSpace(triggerModel.StatesAreNot) &&
            TryParseStatesAreNot(triggerModel.StatesAreNot.Trim(), out TriggerWizardAreNot areNot))
        {
            trigger.Data.StatesAreNot = areNot;
        }
    }

    internal static bool TryParseStateInclude(string? value, out TriggerWizardInclude result) =>
        TriggerEnumParsingHelper.TryParseByMemberOrXmlEnumName(value, out result);

    internal static bool TryParseStatesAreNot(string? value, out TriggerWizardAreNot result) =>
        TriggerEnumParsingHelper.TryParseByMemberOrXmlEnumName(value, StatesAreNotAliases, out result);

    /// <summary>
    /// Case-insensitive extra spellings passed to the parser alongside member and XML names, e.g.
    /// "Is Not" maps to IsAreNot.
    /// </summary>
    private static readonly Dictionary<string, TriggerWizardAreNot> StatesAreNotAliases =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["are"] = TriggerWizardAreNot.IsAre,
            ["not"] = TriggerWizardAreNot.IsAreNot,
            ["is"] = TriggerWizardAreNot.IsAre,
            ["is not"] = TriggerWizardAreNot.IsAreNot,
            ["isnot"] = TriggerWizardAreNot.IsAreNot,
        };

    internal static string FormatStateInclude(TriggerWizardInclude value) => value.ToString();
    internal static string FormatStatesAreNot(TriggerWizardAreNot value) => value.ToString();

    private static void SetStateObjectIds(ITriggerBase trigger, string[] stateObjectIds,
        ISlideBase slideBase, ProjectModelHelper projectModelHelper)
    {
        // An empty id array clears the watched shapes, unlike a null array, which Apply treats as
        // "keep or default".
        if (stateObjectIds is not { Length: > 0 })
        {
            trigger.Data.StatesObjectsGuids.Clear();
            return;
        }

        // Blank ids are skipped and unresolved ids are dropped, so ["a", " ", "zz"] with only "a"
        // known stores one Guid. The stored list is replaced, never merged.
        List<Guid> resolvedGuids = stateObjectIds
            .Where(id => !string.IsNullOrWhiteSpace(id))
            .Select(id =>
            {
                if (projectModelHelper.TryGetShapeOnSlide(slideBase, id!.Trim(), out IShape? shape, out string _))
                {
                    return shape!.Guid;
                }
                return projectModelHelper.GetShapeFromId(id!.Trim())?.Guid ?? Guid.Empty;
            })
            .Where(guid => guid != Guid.Empty)
            .ToList();

        trigger.Data.StatesObjectsGuids = resolvedGuids;
    }
}
