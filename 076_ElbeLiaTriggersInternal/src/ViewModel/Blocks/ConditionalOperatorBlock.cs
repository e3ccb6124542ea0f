/*
 * Drop-down block for a condition's comparison operator. Variable conditions list every operator
 * except None that TriggerObjectHelper accepts for the variable, which is looked up among regular
 * and then special variables. Other conditions offer only Equality and Inequality and write
 * ShapeStateOperator instead of Operator. Choosing an entry runs an undoable change through
 * EditableBlock.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class ConditionalOperatorBlock : ComboBoxBlock
    {
        private readonly IConditionItem condition;

        public ConditionalOperatorBlock(ITrigger trigger, IConditionItem condition, string displayText) : base(trigger)
        {
            this.condition = condition;
            DisplayText = displayText;
            // Computed once: a variable condition whose variable cannot be found is not editable,
            // while a non-variable condition is.
            IsEditable = !condition.UsingVariable || GetVariable() != null;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            var options = new List<ITriggerOption>();

            if (condition.UsingVariable)
            {
                var variable = GetVariable();

                if (variable == null)
                {
                    // With no variable there are no entries; the list is returned empty rather
                    // than with a default operator.
                    return options;
                }

                // Each pass of the foreach gets its own operators variable, so every lambda below
                // keeps the operator of its own entry.
                foreach (Operators operators in Enum.GetValues(typeof(Operators)))
                {
                    // ReSharper disable once SwitchStatementMissingSomeCases
                    switch (operators)
                    {
                        case Operators.None:
                            break;
                        default:
                            if (TriggerObjectHelper.OperatorValidForVariableComparison(operators, variable))
                            {
                                options.Add(new TriggerOption(displayName: operators.GetDisplayName(),
                                                              editorGroup: string.Empty,
                                                              isSelected: IsSelected(operators),
                                                              selectedAction: () => SetSelected(operators)));
                            }
                            break;
                    }
                }
            }
            else
            {
                options.Add(new TriggerOption(displayName: Operators.Equality.GetDisplayName(),
                                              editorGroup: string.Empty,
                                              isSelected: IsSelected(Operators.Equality),
                                              selectedAction: () => SetSelected(Operators.Equality)));

                options.Add(new TriggerOption(displayName: Operators.Inequality.GetDisplayName(),
                                              editorGroup: string.Empty,
                                              isSelected: IsSelected(Operators.Inequality),
                                              selectedAction: () => SetSelected(Operators.Inequality)));
            }

            return options;
        }

        private IVariable GetVariable()
        {
            // Regular variables are searched first, and the special-variable lookup is used only
            // when that search returns null.
            return Trigger.GetVariable(condition.VariableGuid) ??
                   Trigger.GetSpecialVariable(condition.VariableGuid);
        }

        private bool IsSelected(Operators value)
        {
            // Reads the same field that SetSelected writes for this kind of condition.
            return condition.UsingVariable
                       ? condition.Operator == value
                       : condition.ShapeStateOperator == value;
        }

        private void SetSelected(Operators value)
        {
            // Builds the undoable change and invokes it at once, adding HistoryData and then
            // setting the operator.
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

        public override string DisplayText { get; }
        public override bool IsEditable { get; }

        public override bool IsAssigned => true;
    }
}
