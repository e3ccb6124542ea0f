/*
 * Builds text for the event of the user clicking outside objects. The panel sentence is singular
 * when ClickOutSideObjectGuids holds zero or one entry and plural from two entries upward; for
 * example, three objects pick UserClicksOutsidePlural.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class ClickOutsideTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			return new TriggerText(trigger.ClickOutSideObjectGuids.Count <= 1 ? PanelResources.UserClicksOutsideSingular : PanelResources.UserClicksOutsidePlural,
			                       new EventTriggerWizardLineText(WizardResources.ClickOutsideEvent),
			                       new[] { new ObjectTriggerWizardLineText(WizardResources.WizardMultipleSource, ExampleText.Shape) }
			                       );
		}
	}
}
