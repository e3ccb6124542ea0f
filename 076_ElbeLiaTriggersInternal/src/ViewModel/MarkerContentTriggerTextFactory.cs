/*
 * Builds text for content opening and closing events. The opening texts are the default, and they
 * are replaced as a pair so that the panel sentence and the event line always match.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class MarkerContentTriggerTextFactory : ITriggerTextFactory
	{
		public ITriggerText Create(ITrigger trigger)
		{
			var wizardSourceText = WizardResources.ContentOpensTriggerText;
			var wizardtext = WizardResources.ContentOpenstWizardText;
			// string.Equals here compares ordinally and is case-sensitive, so only the exact value
			// ContentClosing switches to the closing texts. Any other value, including an empty
			// one, keeps the opening texts.
			if (trigger.OnStringEvent.Equals("ContentClosing"))
			{
				wizardSourceText = WizardResources.ContentClosesTriggerText;
				wizardtext = WizardResources.ContentClosesWizardText;
			}
			return new TriggerText(wizardSourceText,
			                       new EventTriggerWizardLineText(wizardtext),
			                       new[] { new ObjectTriggerWizardLineText(WizardResources.Source, ExampleText.Shape) }
			                       );
		}
	}
}
