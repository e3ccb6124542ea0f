/*
 * Drop-down block that switches a condition between And and Or, adding the condition's history
 * data to the undo group before each change.
 */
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
            // A list, not an iterator, so the selected marks are fixed when Options is first read
            // and then kept. Each entry's action is an undoable trigger change that adds
            // HistoryData and then sets AndOr.
            return new List<ITriggerOption>
            {
                new TriggerOption(displayName: Resources.TriggerAnd,
                                  editorGroup: string.Empty,
                                  isSelected: conditionItem.AndOr == TriggerANDOR.And,
                                  selectedAction: CreateTriggerChangeAction(conditionItem.HistoryData, () => { conditionItem.AndOr = TriggerANDOR.And; })),
                new TriggerOption(displayName: Resources.TriggerOr,
                                  editorGroup: string.Empty,
                                  isSelected: conditionItem.AndOr == TriggerANDOR.Or,
                                  selectedAction: CreateTriggerChangeAction(conditionItem.HistoryData, () => { conditionItem.AndOr = TriggerANDOR.Or; }))
            };
        }

        public override string DisplayText
        {
            get
            {   
                // Only And and Or have labels; any other AndOr value throws.
                switch (conditionItem.AndOr)
                {
                    case (TriggerANDOR.And):
                        return Resources.TriggerAnd;
                    case (TriggerANDOR.Or):
                        return Resources.TriggerOr;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// The block counts as assigned whatever the value, so the assigned colours apply.
        /// </summary>
        public override bool IsAssigned => true;
    }
}
