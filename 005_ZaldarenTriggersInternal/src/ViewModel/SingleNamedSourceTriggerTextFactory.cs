/*
 * Builds trigger text from four strings captured at construction: the full sentence, an event
 * line, and a source line labelled with the Source resource, the object type name and the create
 * text. Create ignores its trigger and grouping, so every call yields equivalent text.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class SingleNamedSourceTriggerTextFactory : ITriggerTextFactory
    {
        private readonly string fullText;
        private readonly string eventText;
        private readonly string objectTypeName;
        private readonly string createObjectText;

        public SingleNamedSourceTriggerTextFactory(string fullText, string eventText, string objectTypeName, string createObjectText)
        {
            this.fullText = fullText;
            this.eventText = eventText;
            this.objectTypeName = objectTypeName;
            this.createObjectText = createObjectText;
        }

        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            return new TriggerText(this.fullText, new EventTriggerWizardLineText(this.eventText),
                new TriggerWizardLineText(Properties.WizardResources.Source, this.objectTypeName, this.createObjectText));
        }
    }
}
