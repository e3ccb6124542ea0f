/*
 * Builds text for the action that moves an object along a path. Aside from the else flag applied
 * to the panel sentence and the action line, all text is constant. The wizard asks first for the
 * object to move and then for the path it follows.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;
using SharedResources = Zaldaren.Resources.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class MoveActionTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			return new TriggerText(TriggerTextProvider.AddElseToFullActionText(PanelResources.Move, trigger.IsElseActionTrigger),
			                       new ActionTriggerWizardLineText(WizardResources.MoveAction, trigger.IsElseActionTrigger),
			                       new[]
			                       {
				                       new TriggerWizardLineText(WizardResources.TargetAlong, DesignResources.Object, ExampleText.Shape),
				                       new TriggerWizardLineText(WizardResources.TargetPath, SharedResources.Path, ExampleText.Path)
			                       }
			                       );
		}
	}
}
