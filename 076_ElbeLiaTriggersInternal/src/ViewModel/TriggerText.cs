/*
 * Holds the text for one trigger: the full sentence, the verb line and the option lines as wizard
 * line texts, all fixed at construction.
 */
using System.Collections.Generic;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggerText : ITriggerText
    {
        public string Full { get; }

        public ITriggerWizardLineText Verb { get; }

        public IEnumerable<ITriggerWizardLineText> Options { get; }

        /// <summary>
        /// Stores the options sequence as given, without copying or enumerating it, so a lazy
        /// sequence is read again each time Options is enumerated.
        /// </summary>
        public TriggerText(
            string full,
            ITriggerWizardLineText verb,
            IEnumerable<ITriggerWizardLineText> options)
        {
            Full = full;
            Options = options;
            Verb = verb;
        }

        /// <summary>
        /// The wizard lines given one by one, in the order the wizard shows them.
        /// </summary>
        public TriggerText(
            string full,
            ITriggerWizardLineText verb,
            params ITriggerWizardLineText[] options)
            : this(full, verb, (IEnumerable<ITriggerWizardLineText>)options)
        {
        }
    }
}
