/*
 * Immutable holder for a trigger's full text, its verb line and its option lines.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerText : ITriggerText
    {
        [NotNull]
        public string Full { get; }

        [NotNull]
        public ITriggerWizardLineText Verb { get; }

        [NotNull, ItemNotNull]
        public IEnumerable<ITriggerWizardLineText> Options { get; }

        /// <summary>
        /// Options keeps the passed sequence itself, so a lazy or mutable sequence is read as it
        /// stands each time it is enumerated.
        /// </summary>
        public TriggerText([NotNull] string full, [NotNull]ITriggerWizardLineText verb, [NotNull] IEnumerable<ITriggerWizardLineText> options)
        {
            Full = full;
            Options = options;
            Verb = verb;
        }
    }
}
