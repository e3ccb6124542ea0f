/*
 * Writes the specialized parts of a TriggerModel onto an existing trigger's data by handing each
 * feature to its own helper. The steps run in a fixed order: timeline, shape state, course
 * completion, source-object lists and source id, event- and action-specific helpers, then
 * conditions and the else action. Only the last two can report failure. ApplySpecializedFields is
 * a wrapper that discards that error.
 */
using System;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class TriggerModelApplicator
{
    /// <summary>
    /// Calls TryApplySpecializedFields and ignores both the result and the error text. A conditions
    /// or else-action failure is silent here, so callers that must report it should use the Try
    /// form.
    /// </summary>
    internal static void ApplySpecializedFields(
        TriggerModel triggerModel,
        ITriggerBase trigger,
        ISlideBase slideBase,
        bool actionChanging,
        ProjectModelHelper projectModelHelper,
        TriggerTargetHelper triggerTargetHelper,
        string inheritedTargetIdWhenOmitted = null)
    {
        TryApplySpecializedFields(
            triggerModel,
            trigger,
            slideBase,
            actionChanging,
            projectModelHelper,
            triggerTargetHelper,
            inheritedTargetIdWhenOmitted,
            out _);
    }

    internal static bool TryApplySpecializedFields(
        TriggerModel triggerModel,
        ITriggerBase trigger,
        ISlideBase slideBase,
        bool actionChanging,
        ProjectModelHelper projectModelHelper,
        TriggerTargetHelper triggerTargetHelper,
        string inheritedTargetIdWhenOmitted,
        out string error)
    {
        // Cleared up front so the success path returns with error set to null.
        error = null;

        TimelineTriggerHelper.ApplyOnTimelineEvent(triggerModel, trigger, slideBase, projectModelHelper);
        TimelineTriggerHelper.ApplySeekTimelineAction(triggerModel, trigger, slideBase, actionChanging, projectModelHelper, triggerTargetHelper);

        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.changeShapeState)
        {
            ShapeStateTriggerHelper.ApplyChangeShapeState(trigger, triggerModel);
        }

        if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.CompleteCourse)
        {
            // A missing value leaves the trigger's existing completion status unchanged rather
            // than resetting it.
            if (triggerModel.PositiveCompletionStatus.HasValue)
            {
                trigger.Data.PositiveCompletionStatus = ProjectModelHelper.GetNullableValue(triggerModel.PositiveCompletionStatus);
            }
        }

        TriggerSourceHelper.ApplyClickOutside(triggerModel, trigger, slideBase, projectModelHelper);
        TriggerSourceHelper.ApplyIntersectObjects(triggerModel, trigger, slideBase, projectModelHelper);
        TriggerSourceHelper.ApplyStopIntersectObjects(triggerModel, trigger, slideBase, projectModelHelper);
        TriggerSourceHelper.ApplyHoverObjects(triggerModel, trigger, slideBase, projectModelHelper);
        TriggerSourceHelper.ApplyDropObjects(triggerModel, trigger, slideBase, projectModelHelper);
        TriggerSourceHelper.ApplySourceId(triggerModel, trigger, slideBase, projectModelHelper);

        StateChangeTriggerHelper.Apply(trigger, triggerModel, slideBase, projectModelHelper);
        AnimationCompleteTriggerHelper.Apply(trigger, triggerModel, slideBase, projectModelHelper);
        // Only the Move helper receives the inherited target id, which the applicator passes
        // through unchanged.
        MoveTriggerHelper.Apply(trigger, triggerModel, slideBase, projectModelHelper, inheritedTargetIdWhenOmitted);
        VariableValueChangeTriggerHelper.Apply(trigger, triggerModel, slideBase, projectModelHelper);
        AdjustVariableTriggerHelper.Apply(trigger, triggerModel, slideBase, projectModelHelper);
        KeyPressTriggerHelper.Apply(trigger, triggerModel);
        JumpToFileUrlTriggerHelper.Apply(trigger, triggerModel);
        SendEmailTriggerHelper.Apply(trigger, triggerModel);
        SendXApiStatementTriggerHelper.Apply(trigger, triggerModel, projectModelHelper);
        QuizTriggerHelper.Apply(trigger, triggerModel, projectModelHelper);

        // On failure, the writes made by the earlier helpers stay on the trigger; nothing here
        // undoes them. The else action is not applied when conditions fail.
        if (!TriggerConditionsHelper.TryApply(triggerModel, trigger, slideBase, projectModelHelper, out error))
        {
            return false;
        }

        if (!ElseActionTriggerHelper.TryApply(triggerModel, trigger, slideBase, projectModelHelper, out error))
        {
            return false;
        }

        return true;
    }
}
