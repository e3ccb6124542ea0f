/*
 * Builds text for a click-outside event. The panel sentence uses the singular form when
 * ClickOutSideObjectGuids holds zero or one entries, and the plural form for two or more.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class ClickOutsideTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(
			trigger.ClickOutSideObjectGuids.Count <= 1 ? PanelResources.UserClicksOutsideSingular : PanelResources.UserClicksOutsidePlural,
			new EventTriggerWizardLineText(WizardResources.ClickOutsideEvent),
			new ObjectTriggerWizardLineText[] { new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource, ExampleText.Shape) });
	}
}
