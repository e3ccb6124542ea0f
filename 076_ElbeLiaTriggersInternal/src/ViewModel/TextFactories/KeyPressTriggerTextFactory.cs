/*
 * Builds constant text for a key-press event with two wizard lines in order: the key as the
 * source, then the source object the key press applies to.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class KeyPressTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			PanelResources.UserPressesKey,
			new EventTriggerWizardLineText(WizardResources.KeyPressEvent),
			new ITriggerWizardLineText[] { new TriggerWizardLineText(WizardResources.Source, Properties.Resources.Key, ExampleText.Key), new ObjectTriggerWizardLineText(WizardResources.KeyPressSourceObject, ExampleText.Shape) });
	}
}
