/*
 * Offers the comparison operator of a condition. For a variable condition, it lists every operator
 * except Unassigned that TriggerObjectHelper accepts for the variable; with no variable found, it
 * lists nothing, which also makes the block read-only. A shape-state condition gets only Exists
 * and NotExists. IsSelected and SetSelected use the UsingVariable flag to choose the field:
 * Operator for variables, ShapeStateOperator otherwise.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class ConditionalOperatorBlock : ComboBoxBlock
    {
        private readonly IConditionItem condition;

        public override string DisplayText { get; }

        protected override bool IsEditable
        {
            get  { return !condition.UsingVariable || GetVariable() != null; }
        }

        public override bool IsAssigned { get { return true; } }

        public ConditionalOperatorBlock(ITrigger trigger, IConditionItem condition, string displayText) : base(trigger)
        {
            this.condition = condition;
            DisplayText = displayText;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var items = new List<ITriggerOption>();

            if (condition.UsingVariable)
            {
                var variable = GetVariable();
                if (variable == null)
                {
                    return items;
                }

                // foreach gives each pass its own value, so each option's lambda keeps its own
                // operator.
                foreach (Operators value in Enum.GetValues(typeof(Operators)))
                {
                    if (value != Operators.Unassigned && TriggerObjectHelper.OperatorValidForVariableComparison(value, variable))
                    {
                        items.Add(new TriggerOption(value.GetDisplayName(), string.Empty, IsSelected(value), () => SetSelected(value)));
                    }
                }
            }
            else
            {
                items.Add(new TriggerOption(Operators.Exists.GetDisplayName(), string.Empty, IsSelected(Operators.Exists), () => SetSelected(Operators.Exists)));
                items.Add(new TriggerOption(Operators.NotExists.GetDisplayName(), string.Empty, IsSelected(Operators.NotExists), () => SetSelected(Operators.NotExists)));
            }
            return items;
        }

        private IVariable GetVariable()
        {
            return Trigger.GetVariable(condition.VariableGuid);
        }

        private bool IsSelected(Operators value)
        {
            if (condition.UsingVariable)
            {
                return condition.Operator == value;
            }
            return condition.ShapeStateOperator == value;
        }

        private void SetSelected(Operators value)
        {
            // Builds the change action around the assignment with the condition's HistoryData and
            // invokes it at once; UsingVariable is read when the choice runs, not when the option
            // was built.
            CreateTriggerChangeAction(condition.HistoryData, () =>
            {
                if (condition.UsingVariable)
                {
                    condition.Operator = value;
                }
                else
                {
                    condition.ShapeStateOperator = value;
                }
            })();
        }
    }
}
