/*
 * Builds text for the action that changes an object's state. The else flag reaches both the panel
 * sentence and the action line. The wizard asks first for the target object and then for the
 * state.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class ChangeStateTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			// Only SetStateOperator equal to StateOperators.Assignment selects the set-state
			// wording, and any other operator value is treated as a toggle. The same test is
			// repeated for the state line, so the panel sentence and the wizard line always agree.
			return new TriggerText(TriggerTextProvider.AddElseToFullActionText(trigger.SetStateOperator == StateOperators.Assignment ? PanelResources.ChangeStateofTargetToState : PanelResources.ChangeStateofTargetToggleState, trigger.IsElseActionTrigger),
			                       new ActionTriggerWizardLineText(WizardResources.ChangeStateAction, trigger.IsElseActionTrigger),
			                       new[]
			                       {
				                       new ObjectTriggerWizardLineText(WizardResources.Target, ExampleText.Shape),
				                       new TriggerWizardLineText(trigger.SetStateOperator == StateOperators.Assignment ? WizardResources.OperatorSetState : WizardResources.OperatorToggleState, DesignResources.State, ExampleText.State)
			                       }
			                       );
		}
	}
}
