/*
 * Reads and writes the trigger's variable operator, and for an assign-variable action, choosing
 * Copy also switches the assignment to take its value from a variable.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class VariableOperatorUnitFactory : TriggerUnitFactory<Operators>
    {
        protected override Grouping Grouping => Grouping.TargetObjectAction;

        public VariableOperatorUnitFactory(ITriggerUnitRulesService triggerUnitRulesService) : base(
            triggerUnitRulesService)
        {
        }

        protected override Operators Getter(ITrigger trigger)
        {
            return trigger.VariableOperator;
        }

        protected override void Setter(Operators value, ITrigger trigger)
        {
            trigger.VariableOperator = value;

            // Copy sets the source variable to the target variable itself; other operators or
            // actions leave the assignment settings as they are.
            if (trigger.Action == Action.AssignVariable && value == Operators.Copy)
            {
                trigger.AssignmentType = AssignmentType.Variable;
                trigger.Variable1Guid = trigger.VariableGuid;
            }
        }
    }
}
