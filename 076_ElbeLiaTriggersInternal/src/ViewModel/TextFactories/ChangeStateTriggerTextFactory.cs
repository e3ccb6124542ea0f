/*
 * Builds text for a change-state action. SetStateOperator chooses the wording for both the panel
 * sentence and the state wizard line: Assignment gives the set-to-state forms, and any other value
 * gives the toggle forms. The panel sentence is passed through AddElseToFullActionText together
 * with the trigger's else flag.
 */
using Zaldaren.Enums;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class ChangeStateTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			TriggerTextProvider.AddElseToFullActionText(trigger.SetStateOperator == StateOperators.Assignment ? PanelResources.ChangeStateofTargetToState : PanelResources.ChangeStateofTargetToggleState, trigger.IsElseActionTrigger),
			new ActionTriggerWizardLineText(WizardResources.ChangeStateAction, trigger.IsElseActionTrigger),
			new ITriggerWizardLineText[] { new ObjectTriggerWizardLineText(WizardResources.Target, ExampleText.Shape), new TriggerWizardLineText(trigger.SetStateOperator == StateOperators.Assignment ? WizardResources.OperatorSetState : WizardResources.OperatorToggleState, Zaldaren.Design.Properties.Resources.State, ExampleText.State) });
	}
}
