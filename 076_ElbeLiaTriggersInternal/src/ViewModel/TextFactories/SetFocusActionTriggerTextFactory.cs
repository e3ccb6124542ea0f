/*
 * Builds the set-focus action text: the panel sentence, with else wording added when the trigger
 * is an else action, the action line, and a single object line with a shape example.
 */
using Zaldaren.Design;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal class SetFocusActionTriggerTextFactory : ITriggerTextFactory
{
    public ITriggerText Create(ITrigger trigger)
    {
        var objectLine = new TriggerWizardLineText(WizardResources.SetFocusShape, Zaldaren.Design.Properties.Resources.Object,
            ExampleText.Shape);
        return new TriggerText(
            TriggerTextProvider.AddElseToFullActionText(PanelResources.SetFocus, trigger.IsElseActionTrigger),
            new ActionTriggerWizardLineText(WizardResources.SetFocusAction, trigger.IsElseActionTrigger),
            objectLine);
    }
}
