/*
 * Shows and switches the AND/OR connective on a condition item. The text maps the item's AndOr to
 * the localised AND or OR resource and throws for any other value. Each of the two options sets
 * AndOr inside a trigger change action built with the item's HistoryData.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class ConditionalComparisonBlock : ComboBoxBlock
    {
        private readonly IConditionItem conditionItem;

        public override string DisplayText
        {
            get
            {
                switch (conditionItem.AndOr)
                {
                    case TriggerANDOR.AND:
                        return Zaldaren.Design.Properties.Resources.TriggerAnd;
                    case TriggerANDOR.OR:
                        return Zaldaren.Design.Properties.Resources.TriggerOr;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        protected override bool IsEditable { get { return true; } }

        public override bool IsAssigned { get { return true; } }

        public ConditionalComparisonBlock(ITrigger trigger, IConditionItem conditionItem) : base(trigger)
        {
            this.conditionItem = conditionItem;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Only the option equal to the current AndOr is marked selected.
            return new List<ITriggerOption>
            {
                new TriggerOption(Zaldaren.Design.Properties.Resources.TriggerAnd, string.Empty, conditionItem.AndOr == TriggerANDOR.AND,
                    CreateTriggerChangeAction(conditionItem.HistoryData, () => { conditionItem.AndOr = TriggerANDOR.AND; })),
                new TriggerOption(Zaldaren.Design.Properties.Resources.TriggerOr, string.Empty, conditionItem.AndOr == TriggerANDOR.OR,
                    CreateTriggerChangeAction(conditionItem.HistoryData, () => { conditionItem.AndOr = TriggerANDOR.OR; }))
            };
        }
    }
}
