/*
 * Produces fixed text for the event raised when an object's animation completes: a constant panel
 * sentence, an event wizard line, and two wizard lines, the source shape first and then the
 * animation.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class AnimationCompletesTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			PanelResources.ObjectAnimationCompletes,
			new EventTriggerWizardLineText(WizardResources.AnimationCompletesEvent),
			new ITriggerWizardLineText[] { new ObjectTriggerWizardLineText(WizardResources.Source, ExampleText.Shape), new TriggerWizardLineText(WizardResources.Animation, Zaldaren.Design.Properties.Resources.Animation, ExampleText.Animation) });
	}
}
