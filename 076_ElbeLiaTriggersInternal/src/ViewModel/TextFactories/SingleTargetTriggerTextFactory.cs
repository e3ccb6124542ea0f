/*
 * Produces action trigger text from four caller-supplied strings: the panel sentence, the action
 * text, and the title and add prompt for a single target line. The trigger supplies only
 * IsElseActionTrigger, which adds else wording to the panel sentence and is passed to the action
 * line.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class SingleTargetTriggerTextFactory : ITriggerTextFactory
{
    private readonly string fullText;
    private readonly string actionText;
    private readonly string targetTitle;
    private readonly string addTargetText;

    public SingleTargetTriggerTextFactory(string fullText, string actionText, string targetTitle,
        string addTargetText)
    {
        this.fullText = fullText;
        this.actionText = actionText;
        this.targetTitle = targetTitle;
        this.addTargetText = addTargetText;
    }

    public ITriggerText Create(ITrigger trigger)
    {
        return new TriggerText(
            TriggerTextProvider.AddElseToFullActionText(fullText, trigger.IsElseActionTrigger),
            new ActionTriggerWizardLineText(actionText, trigger.IsElseActionTrigger),
            new TriggerWizardLineText(WizardResources.Target, targetTitle, addTargetText));
    }
}
