/*
 * Builds text for an action that needs no target. A single string fixed at construction serves as
 * both the panel sentence, passed through AddElseToFullActionText, and the action wizard line,
 * with no further lines.
 */
using System.Linq;
namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class NoTargetTriggerTextFactory : ITriggerTextFactory
{
	private readonly string actionText;

	public NoTargetTriggerTextFactory(string actionText)
	{
		this.actionText = actionText;
	}

	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(TriggerTextProvider.AddElseToFullActionText(actionText, trigger.IsElseActionTrigger), new ActionTriggerWizardLineText(actionText, trigger.IsElseActionTrigger), Enumerable.Empty<ITriggerWizardLineText>());
	}
}
