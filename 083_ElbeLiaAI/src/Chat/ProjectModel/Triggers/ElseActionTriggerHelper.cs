/*
 * Updates or removes a trigger's else branch from the model's ElseActionUpdate. It returns false
 * with an error only when setting the else trigger's properties fails.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using System.Text.Json;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class ElseActionTriggerHelper
{
    internal static bool TryApply(TriggerModel triggerModel, ITriggerBase trigger, ISlideBase slideBase, ProjectModelHelper projectModelHelper, out string? error)
    {
        error = null;

        // With no update, the else branch is left untouched and the call succeeds.
        if (triggerModel.ElseActionUpdate == null)
        {
            return true;
        }

        if (triggerModel.ElseActionUpdate.Deleted == true)
        {
            trigger.Data.RemoveElseTrigger();
            return true;
        }

        // Created on demand so the property update below always has a target.
        if (trigger.Data.ElseTrigger == null)
        {
            trigger.Data.CreateElseTrigger();
        }

        return projectModelHelper.TrySetTriggerProperties(triggerModel.ElseActionUpdate.ToTriggerModel(), trigger.Data.ElseTrigger!, slideBase, out error);
    }
}
