/*
 * Builds text for a trigger with no action. The panel text comes from GetFullText, followed by an
 * action wizard line with empty text and one results wizard line.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed partial class NoActionTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			GetFullText(trigger),
			new ActionTriggerWizardLineText(string.Empty, trigger.IsElseActionTrigger),
			new ITriggerWizardLineText[] { new TriggerWizardLineText(WizardResources.Target, Properties.Resources.Results, ExampleText.Result) });
	}
}
