/*
 * Wizard line text for an event line, built with the "when" and "plus event" resource strings.
 */
using Zaldaren.Triggers.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class EventTriggerWizardLineText : TriggerWizardLineText
    {
        public EventTriggerWizardLineText(string line) : 
            base(line, Zaldaren.Design.Properties.Resources.TriggerWhen, Zaldaren.Triggers.Properties.Resources.PlusEvent)
        {
        }
    }
}
