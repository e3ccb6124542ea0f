/*
 * Produces fixed text for the event raised when an object's animation completes: a constant panel
 * sentence, an event wizard line, and two lines asking first for the source object and then for
 * the animation. None of the output depends on the trigger's values.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class AnimationCompletesTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			return new TriggerText(PanelResources.ObjectAnimationCompletes,
			                       new EventTriggerWizardLineText(WizardResources.AnimationCompletesEvent),
			                       new[]
			                       {
				                       new ObjectTriggerWizardLineText(WizardResources.Source, ExampleText.Shape),
				                       new TriggerWizardLineText(WizardResources.Animation, DesignResources.Animation, ExampleText.Animation)
			                       }
			                       );
		}
	}
}
