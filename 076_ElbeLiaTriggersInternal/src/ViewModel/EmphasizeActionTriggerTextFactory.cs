/*
 * Builds text for the action that plays an emphasis animation on an object. Apart from the else
 * flag, which reaches both the panel sentence and the action line, all text is constant. The
 * wizard asks first for the target object and then for the emphasis animation, in that order.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;
using SharedResources = Zaldaren.Resources.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class EmphasizeActionTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			return new TriggerText(TriggerTextProvider.AddElseToFullActionText(PanelResources.Emphasize, trigger.IsElseActionTrigger),
			                       new ActionTriggerWizardLineText(WizardResources.EmphasizeAction, trigger.IsElseActionTrigger),
			                       new[]
			                       {
				                       new TriggerWizardLineText(WizardResources.TargetUsing, DesignResources.Object, ExampleText.Shape),
				                       new TriggerWizardLineText(WizardResources.EmphasisAnimation, SharedResources.EmphasisAnimationWizardTitle, ExampleText.Emphasis)
			                       }
			                       );
		}
	}
}
