/*
 * Rebuilds a legacy quiz trigger whose action no longer matches its type. This applies to submit,
 * review, reset and print-results triggers. A new user trigger with the same name replaces the old
 * one, keeps its data, and takes the owner as source. Hyperlink and text-entry triggers are
 * skipped.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class QuizTriggerChangedRule : ITriggerChangedRule
{
    /// <inheritdoc />
    public RuleGroup Group => RuleGroup.QuizTriggerInjection;

    /// <inheritdoc />
    public void Apply(ITrigger trigger)
    {
        if (trigger.IsHyperlinkTrigger || trigger.IsTextEntryTrigger) return;

        ITriggerBase baseTrigger = null;
        // && binds tighter than ||, so each type is paired with its own action. For example, an
        // IReviewQuizTrigger whose action is SubmitQuizSL matches.
        if (trigger.LegacyTrigger is ISubmitQuizTrigger
            && trigger.Data.Action != Zaldaren.Design.Triggers.Action.SubmitQuizSL
            || (trigger.LegacyTrigger is IReviewQuizTrigger
                && trigger.Data.Action != Zaldaren.Design.Triggers.Action.ReviewQuizSL
                || (trigger.LegacyTrigger is IResetQuizTrigger
                    && trigger.Data.Action != Zaldaren.Design.Triggers.Action.ResetQuizSL
                    || trigger.LegacyTrigger is IPrintQuizResultsTrigger
                    && trigger.Data.Action != Zaldaren.Design.Triggers.Action.PrintQuizResultsSL)))
        {
            baseTrigger = TriggerBaseCreator.Create(trigger.LegacyTrigger.Name, Zaldaren.Enums.TriggerType.User);
        }

        if (baseTrigger is null) return;

        // The old trigger leaves its container first. The ?. skips this when there is no
        // container.
        trigger.LegacyTrigger.ITrigger?.Triggers.Remove(trigger.LegacyTrigger);
        // The data is copied before the swap, so the replacement keeps the current action and
        // settings.
        baseTrigger.Data.CopyFrom(trigger.Data);

        trigger.ReplaceLegacyTrigger(baseTrigger);
        // After replacement, the trigger's source object is set to its owner's GUID.
        trigger.SourceObjectGuid = trigger.WrapperOwner.Guid;
    }
}
