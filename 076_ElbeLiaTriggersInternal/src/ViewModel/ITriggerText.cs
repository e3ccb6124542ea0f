/*
 * A trigger's full text, plus its verb line and its option lines as wizard line text.
 */
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerText
    {
        string Full { get; }
        ITriggerWizardLineText Verb { get; }
        IEnumerable<ITriggerWizardLineText> Options { get; }
    }
}
