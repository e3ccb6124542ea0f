using System;
using System.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class ConditionalComparisonBlock : ComboBoxBlock
    {
        private readonly IConditionItem conditionItem;

        public ConditionalComparisonBlock(ITrigger trigger, IConditionItem conditionItem) : base(trigger)
        {
            this.conditionItem = conditionItem;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Each choice records the condition's history data before the change, so switching
            // between AND and OR can be undone as one step.
            return new List<ITriggerOption>
            {
                new TriggerOption(displayName: Resources.TriggerAnd,
                                  description: string.Empty,
                                  isSelected: conditionItem.AndOr == TriggerANDOR.AND,
                                  action: CreateTriggerChangeAction(conditionItem.HistoryData, () => { conditionItem.AndOr = TriggerANDOR.AND; }),
                                  isHistorized: true),
                new TriggerOption(displayName: Resources.TriggerOr,
                                  description: string.Empty,
                                  isSelected: conditionItem.AndOr == TriggerANDOR.OR,
                                  action: CreateTriggerChangeAction(conditionItem.HistoryData, () => { conditionItem.AndOr = TriggerANDOR.OR; }),
                                  isHistorized: true)
            };
        }

        public override string DisplayText
        {
            get
            {   
                // Only AND and OR are expected; any other value of the join throws instead of
                // showing an empty label.
                switch (conditionItem.AndOr)
                {
                    case (TriggerANDOR.AND):
                        return Resources.TriggerAnd;
                    case (TriggerANDOR.OR):
                        return Resources.TriggerOr;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override bool IsAssigned => true;
    }
}
