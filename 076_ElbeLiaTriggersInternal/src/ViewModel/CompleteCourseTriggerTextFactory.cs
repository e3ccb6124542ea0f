/*
 * Builds text for the action that completes the course: a constant panel sentence with the else
 * flag applied, an action line, and one line asking for the completion status. Apart from the else
 * handling, the trigger's own values do not affect the output.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using TriggersResources = ElbeLia.Triggers.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class CompleteCourseTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			return new TriggerText(TriggerTextProvider.AddElseToFullActionText(PanelResources.CompleteCourseAsStatus, trigger.IsElseActionTrigger),
			                       new ActionTriggerWizardLineText(WizardResources.CompleteCourseAction, trigger.IsElseActionTrigger),
			                       new[] { new TriggerWizardLineText(WizardResources.CompleteCourseStatus, TriggersResources.Status, TriggersResources.PlusObject) }
			                       );
		}
	}
}
