/*
 * Holds a trigger's full text together with a verb line and option lines for the wizard.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerText
    {
        string Full { get; }

        ITriggerWizardLineText Verb { get; }

        IEnumerable<ITriggerWizardLineText> Options { get; }
    }
}
