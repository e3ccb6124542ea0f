/*
 * Builds constant text for an emphasize action. The panel sentence is passed through
 * AddElseToFullActionText with the else flag, and two wizard lines follow in order: the target
 * object, then the emphasis animation.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class EmphasizeActionTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			TriggerTextProvider.AddElseToFullActionText(PanelResources.Emphasize, trigger.IsElseActionTrigger),
			new ActionTriggerWizardLineText(WizardResources.EmphasizeAction, trigger.IsElseActionTrigger),
			new ITriggerWizardLineText[] { new TriggerWizardLineText(WizardResources.TargetUsing, Zaldaren.Design.Properties.Resources.Object, ExampleText.Shape), new TriggerWizardLineText(WizardResources.EmphasisAnimation, Zaldaren.Resources.Properties.Resources.EmphasisAnimationWizardTitle, ExampleText.Emphasis) });
	}
}
