/*
 * Reads and writes the variable an action trigger targets, and when a new variable of a different
 * data type is chosen it adjusts the operator, assignment type and source variable so they fit the
 * new type.
 */
using System;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class TargetVariableUnitFactory : TriggerUnitFactory<IVariable>
    {
        protected override Grouping Grouping => Grouping.TargetObjectAction;

        public TargetVariableUnitFactory(ITriggerUnitRulesService triggerUnitRulesService) : base(
            triggerUnitRulesService)
        {
        }

        protected override IVariable Getter(ITrigger trigger)
        {
            // Matches on VariableGuid among the trigger's variables; null when none match, and
            // SingleOrDefault throws if more than one shares the guid.
            return trigger.Variables.SingleOrDefault(variable => variable.Guid.Equals(trigger.VariableGuid));
        }

        protected override void Setter(IVariable value, ITrigger trigger)
        {
            // Captured before the guid is overwritten so the old and new data types can be
            // compared.
            var oldValue = trigger.GetVariable(trigger.VariableGuid);

            trigger.VariableGuid = value?.Guid ?? Guid.Empty;

            // Clearing the variable, or switching to one of the same data type, keeps the operator
            // and assignment settings; a missing old variable counts as a type change.
            if (value == null || (oldValue != null && oldValue.VariableDataType == value.VariableDataType))
            {
                return;
            }

            // Keeps the current operator when it is valid for the new variable, because ordering
            // by equality with it puts it first; otherwise takes the first valid operator in the
            // order EnumHelper returns. First throws if none is valid.
            trigger.VariableOperator =
                EnumHelper.GetValues<Operators>()
                    .Where(op => TriggerObjectHelper.OperatorValidForVariableAssignment(op, value))
                    .OrderByDescending(@var => @var.Equals(trigger.VariableOperator))
                    .First();

            // Random assignment is kept only for Decimal variables; other types fall back to
            // Value.
            if (trigger.AssignmentType == AssignmentType.Random &&
                value.VariableDataType != VariableDataType.Decimal)
            {
                trigger.AssignmentType = AssignmentType.Value;
            }

            if (trigger.AssignmentType == AssignmentType.Variable)
            {
                // A source variable that is missing or of a different data type is cleared.
                if (trigger.GetVariable(trigger.Variable1Guid)?.VariableDataType != value.VariableDataType)
                {
                    trigger.Variable1Guid = Guid.Empty;
                }
            }
        }
    }
}
