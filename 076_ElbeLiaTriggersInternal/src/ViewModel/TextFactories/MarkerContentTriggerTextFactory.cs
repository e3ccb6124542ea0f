/*
 * Builds text for a content opening or closing event. It starts from the opening wording and
 * switches both the panel and wizard text to the closing forms only when OnStringEvent matches
 * ContentClosing.
 */
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class MarkerContentTriggerTextFactory : ITriggerTextFactory
{
	public ITriggerText Create(ITrigger trigger)
	{
		var triggerText = WizardResources.ContentOpensTriggerText;
		var wizardText = WizardResources.ContentOpenstWizardText;

		// The match is ordinal and case-sensitive, so any other value, including a different
		// casing, keeps the opening text.
		if (trigger.OnStringEvent.Equals("ContentClosing"))
		{
			triggerText = WizardResources.ContentClosesTriggerText;
			wizardText = WizardResources.ContentClosesWizardText;
		}

		return new TriggerText(
			triggerText,
			new EventTriggerWizardLineText(wizardText),
			new ObjectTriggerWizardLineText[] { new ObjectTriggerWizardLineText(WizardResources.Source, ExampleText.Shape) });
	}
}
