/*
 * Builds constant text for a move action. The panel sentence is passed through
 * AddElseToFullActionText for else triggers, followed by two wizard lines: the object to move,
 * then its path.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class MoveActionTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			TriggerTextProvider.AddElseToFullActionText(PanelResources.Move, trigger.IsElseActionTrigger),
			new ActionTriggerWizardLineText(WizardResources.MoveAction, trigger.IsElseActionTrigger),
			new ITriggerWizardLineText[] { new TriggerWizardLineText(WizardResources.TargetAlong, Zaldaren.Design.Properties.Resources.Object, ExampleText.Shape), new TriggerWizardLineText(WizardResources.TargetPath, Zaldaren.Resources.Properties.Resources.Path, ExampleText.Path) });
	}
}
