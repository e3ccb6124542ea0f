/*
 * Produces line items for one trigger's event, action, conditions and options at a given
 * indentation level. It is keyed by the trigger group and object group that the lines belong to.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerLines
    {
        ITriggerGroupKey TriggerGroupKey { get; }

        IObjectGroupKey ObjectGroupKey { get; }

        ITrigger Trigger { get; }

        IReadOnlyList<ILineItem> CreateFullEvent(int indentationLevel);

        IReadOnlyList<ILineItem> CreateFullAction(int indentationLevel);

        IReadOnlyList<IConditionLineItem> CreateConditions(int indentationLevel);

        IReadOnlyList<ILineItem> CreateOptions(int indentationLevel);

        /// <summary>
        /// Builds wizard lines for the given state; the action argument is named as a callback for
        /// when a condition is modified.
        /// </summary>
        IReadOnlyList<IWizardLineItem> CreateWizardLines(WizardState wizardState, System.Action conditionModifiedAction);
    }
}
