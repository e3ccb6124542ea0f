/*
 * Checks the else-action part of a trigger update, which is allowed only when the trigger will
 * have conditions after the update. The else action is converted into its own TriggerUpdateModel
 * so the general scope and event-detail validation can run on it against the existing else
 * trigger, if there is one.
 */
using Zaldaren.Design;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Triggers.Args;

namespace ElbeLia.AI.Chat.Tools.Triggers;

/// <summary>
/// Validates else-action fields on <see cref="TriggerUpdateModel"/> using conditional trigger rules.
/// </summary>
internal static class EditTriggerElseActionValidation
{
    internal static bool TryValidateElseAction(
        TriggerUpdateModel update,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper,
        Zaldaren.Design.Triggers.ITriggerBase existingTrigger,
        out string error)
    {
        error = null;

        if (update.ElseAction == null)
        {
            return true;
        }

        // A deletion needs neither conditions nor an action, so it passes without further checks.
        if (update.ElseAction.Deleted == true)
        {
            return true;
        }

        if (!HasConditionsAfterUpdate(update, existingTrigger))
        {
            error = "elseAction is only valid when the trigger has at least one condition. "
                + "Add conditions in the same update or on the existing trigger first.";
            return false;
        }

        var existingElse = existingTrigger?.Data.ElseTrigger;
        // With no existing else trigger, the update creates one, and creation needs an action.
        var isCreatingElse = existingElse == null;

        var elseUpdate = update.ElseAction.ToTriggerUpdateModel();
        if (isCreatingElse && !elseUpdate.Action.HasValue)
        {
            error = "elseAction requires action when creating an else action.";
            return false;
        }

        if (!elseUpdate.TryValidateActionScope(out error))
        {
            return false;
        }

        return EditTriggerEventValidation.TryValidateEventDetails(
            elseUpdate,
            slideBase,
            projectModelHelper,
            existingElse,
            isCreatingElse,
            out error);
    }

    /// <summary>
    /// A non-null conditions array replaces the existing conditions, so an empty array counts as
    /// none. Otherwise the existing trigger decides, and a null trigger gives false.
    /// </summary>
    private static bool HasConditionsAfterUpdate(TriggerUpdateModel update, Zaldaren.Design.Triggers.ITriggerBase existingTrigger)
    {
        if (update.Conditions != null)
        {
            return update.Conditions.Length > 0;
        }

        return existingTrigger?.Conditions.Count > 0;
    }
}
