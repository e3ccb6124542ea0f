/*
 * Builds click-event text from two strings fixed at construction, so the same class can serve
 * different click variants depending on what the constructor is given. The single wizard line
 * shows text and hyperlink examples for a hyperlink trigger, and object and shape examples
 * otherwise.
 */
using ElbeLia.Triggers.Properties;
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class ClickTriggerTextFactory : ITriggerTextFactory
{
	private readonly string shapeClickText;
	private readonly string eventText;

	public ClickTriggerTextFactory(string shapeClickText, string eventText)
	{
		this.shapeClickText = shapeClickText;
		this.eventText = eventText;
	}

	public ITriggerText Create(ITrigger trigger)
	{
		return new TriggerText(GetFullText(), GetVerb(), GetObject(trigger));
	}

	private static IEnumerable<ITriggerWizardLineText> GetObject(ITrigger trigger)
	{
		return new ITriggerWizardLineText[] { new TriggerWizardLineText(
			WizardResources.Source,
			trigger.IsHyperlinkTrigger ? Properties.Resources.Text : Zaldaren.Design.Properties.Resources.Object,
			trigger.IsHyperlinkTrigger ? ExampleText.Hyperlink : ExampleText.Shape) };
	}

	private ITriggerWizardLineText GetVerb()
	{
		return new EventTriggerWizardLineText(eventText);
	}

	private string GetFullText()
	{
		return shapeClickText;
	}
}
