/*
 * Builds trigger text from a stored full sentence and event line, plus an object line labelled
 * Source that carries no type name or create text. Create ignores its trigger and grouping
 * arguments.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class SingleSourceTriggerTextFactory : ITriggerTextFactory
    {
        private readonly string fullText;
        private readonly string eventText;

        public SingleSourceTriggerTextFactory(string fullText, string eventText)
        {
            this.fullText = fullText;
            this.eventText = eventText;
        }

        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            return new TriggerText(this.fullText, new EventTriggerWizardLineText(this.eventText),
                new ObjectTriggerWizardLineText(Properties.WizardResources.Source));
        }
    }
}
