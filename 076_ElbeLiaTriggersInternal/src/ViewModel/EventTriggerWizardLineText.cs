/*
 * Wizard line text for a trigger's event part, pairing the given line with the TriggerWhen label
 * and the Event example text.
 */
using Zaldaren.Design.Properties;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class EventTriggerWizardLineText : TriggerWizardLineText
{
    public EventTriggerWizardLineText(string line)
        : base(line, Zaldaren.Design.Properties.Resources.TriggerWhen, ExampleText.Event)
    {
    }
}
