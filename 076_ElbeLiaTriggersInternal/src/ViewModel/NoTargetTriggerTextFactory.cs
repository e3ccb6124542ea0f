/*
 * Builds text for actions that need no target. One string given at construction serves as both the
 * panel sentence, with the else flag applied, and the action line. Enumerable.Empty gives the
 * wizard no further lines.
 */
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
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
}
