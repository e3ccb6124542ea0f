/*
 * Builds constant text for a complete-course action. The panel sentence goes through
 * AddElseToFullActionText for else triggers, and one status wizard line uses the PlusObject
 * resource as its example.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class CompleteCourseTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			TriggerTextProvider.AddElseToFullActionText(PanelResources.CompleteCourseAsStatus, trigger.IsElseActionTrigger),
			new ActionTriggerWizardLineText(WizardResources.CompleteCourseAction, trigger.IsElseActionTrigger),
			new ITriggerWizardLineText[] { new TriggerWizardLineText(WizardResources.CompleteCourseStatus, Properties.Resources.Status, Properties.Resources.PlusObject) });
	}
}
