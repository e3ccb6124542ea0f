/*
 * A one-time wizard rule for dial triggers. When the trigger's event is "OnDialTurns" and its
 * source shape has an assigned dial, it adds a condition that the dial's variable lies between the
 * dial's minimum and maximum, inclusive.
 */
using System.Linq;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class DialTriggerWizardRule : ITriggerWizardRule
    {
        private readonly ITrigger trigger;
        private bool hasFired;


        public DialTriggerWizardRule(ITrigger trigger)
        {
            this.trigger = trigger;
            // A trigger that already has conditions counts as fired, so the rule never adds to
            // existing conditions.
            hasFired = trigger.ConditionsList.Any();
        }

        public void Apply()
        {
            if (hasFired)
                return;
            
            if (trigger.OnStringEvent != "OnDialTurns")
                return;

            var shape = trigger.FindShape(trigger.SourceObjectGuid);

            // Returning here leaves hasFired false, so a later Apply can add the condition once a
            // dial is assigned.
            if (shape == null || shape.DialData.DialType == Zaldaren.Design.Shapes.Controls.Dials.DialType.Unassigned)
                return;

            hasFired = true;

            var condition = new ConditionItemWrapper(new Zaldaren.Design.Triggers.TriggerConditionItem())
            {
                Operator = Zaldaren.Design.Triggers.Operators.BetweenInclusive,
                VariableGuid = shape.DialData.Variable.Guid,
                FloatValue1 = shape.DialData.Minimum,
                FloatValue2 = shape.DialData.Maximum
            }; 

            // Only the wrapped item goes into the trigger. The wrapper object is not kept.
            trigger.LegacyTrigger.Conditions.Add(condition.LegacyConditionItem);
        }
    }
}
