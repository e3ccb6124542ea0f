/*
 * Builds fixed text for the key-press event, independent of the trigger's values. The wizard lists
 * two lines in order: first the key, and then an object line labelled with the key-press source
 * text.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using TriggersResources = ElbeLia.Triggers.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class KeyPressTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			return new TriggerText(PanelResources.UserPressesKey,
			                       new EventTriggerWizardLineText(WizardResources.KeyPressEvent),
			                       new[]
			                       {
				                       new TriggerWizardLineText(WizardResources.Source, TriggersResources.Key, ExampleText.Key),
				                       new ObjectTriggerWizardLineText(WizardResources.KeyPressSourceObject, ExampleText.Shape)
			                       }
			                       );
		}
	}
}
