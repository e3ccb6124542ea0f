/*
 * Sets the Guid of the variable a trigger watches. Events other than OnVariableValueChange,
 * compared case-insensitively, reset it to its default; otherwise the model's id is resolved
 * against the slide and its Guid stored.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
/// Handles OnStringEvent == OnVariableValueChange and resolves the observed variable id to its Guid.
/// </summary>
internal static class VariableValueChangeTriggerHelper
{
    internal static void Apply(
        ITriggerBase trigger,
        TriggerModel triggerModel,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper)
    {
        if (!string.Equals(trigger.Data.OnStringEvent, "OnVariableValueChange", StringComparison.OrdinalIgnoreCase))
        {
            trigger.Data.VariableChangeGuid = TriggerDefaults.Other.VariableChangeGuid;
            return;
        }

        // An empty id, or one that doesn't resolve below, leaves the existing VariableChangeGuid
        // unchanged.
        if (string.IsNullOrEmpty(triggerModel.VariableChangeId))
        {
            return;
        }

        if (projectModelHelper.TryGetVariable(slideBase, triggerModel.VariableChangeId, out IVariable? variable, out _))
        {
            trigger.Data.VariableChangeGuid = variable!.Guid;
        }
    }
}
