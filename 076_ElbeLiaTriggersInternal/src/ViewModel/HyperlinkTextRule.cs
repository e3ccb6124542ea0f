/*
 * After an edit completes, copies the trigger's hyperlink text into its legacy trigger when that
 * is a hyperlink trigger.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class HyperlinkTextRule : ITriggerChangedRule
{
    public RuleGroup Group => RuleGroup.EditCompleted;

    public void Apply(ITrigger trigger)
    {
        if (trigger.LegacyTrigger is IHyperLinkTrigger hyperLinkTrigger)
        {
            hyperLinkTrigger.UpdateLinkText(trigger.HyperlinkTriggerText);
        }
    }
}
