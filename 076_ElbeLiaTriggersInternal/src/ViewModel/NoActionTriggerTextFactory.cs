/*
 * Builds text for a trigger slot with no action. The panel sentence is an empty string passed
 * through AddElseToFullActionText, so only the else handling can add text, and the action line
 * text is empty as well. One wizard line asks for a result.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using TriggersResources = ElbeLia.Triggers.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed partial class NoActionTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			return new TriggerText(GetFullText(trigger),
			                       new ActionTriggerWizardLineText(string.Empty, trigger.IsElseActionTrigger),
			                       new[] { new TriggerWizardLineText(WizardResources.Target, TriggersResources.Results, ExampleText.Result) }
			                       );
		}

		private static string GetFullText(ITrigger trigger) => TriggerTextProvider.AddElseToFullActionText(string.Empty, trigger.IsElseActionTrigger);
	}
}
