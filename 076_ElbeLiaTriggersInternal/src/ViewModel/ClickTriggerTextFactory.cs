/*
 * Builds text for click events from two strings supplied at construction, so one class serves
 * several click variants. The panel sentence and the event line are those strings unchanged, and
 * only the source line depends on the trigger.
 */
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;
using DesignResources = Zaldaren.Design.Properties.Resources;
using TriggersResources = ElbeLia.Triggers.Properties.Resources;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class ClickTriggerTextFactory : ITriggerTextFactory
	{
		private readonly string shapeClickText;
		private readonly string eventText;

		/// <summary>
		/// Both strings are stored as given and are reused unchanged on every Create call.
		/// </summary>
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
			// A hyperlink trigger asks for text with a hyperlink example. Any other trigger asks
			// for an object with a shape example.
			return new[] { new TriggerWizardLineText(WizardResources.Source, trigger.IsHyperlinkTrigger ? TriggersResources.Text : DesignResources.Object, trigger.IsHyperlinkTrigger ? ExampleText.Hyperlink : ExampleText.Shape) };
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
}
