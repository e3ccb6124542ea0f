/*
 * Adds one Between condition to a dial-turn trigger, bounding the source dial's variable by that
 * dial's minimum and maximum. A trigger that already has conditions starts as fired, so it never
 * gets this default condition.
 */
using Zaldaren.Design.Triggers;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class DialTriggerWizardRule : ITriggerWizardRule
{
    private bool hasFired;
    private readonly ITrigger trigger;

    public DialTriggerWizardRule(ITrigger trigger)
    {
        this.trigger = trigger;
        this.hasFired = trigger.ConditionsList.Any();
    }

    public void Apply()
    {
        if (this.hasFired)
        {
            return;
        }

        if (trigger.OnStringEvent != "OnDialTurns")
        {
            return;
        }

        var sourceShape = this.trigger.FindShape(this.trigger.SourceObjectGuid);
        if (sourceShape is null || sourceShape.DialData.DialType == 0)
        {
            return;
        }

        // Marked fired only once a condition is really added, so a trigger whose source is missing
        // or has dial type 0 is checked again on later Apply calls.
        this.hasFired = true;

        this.trigger.LegacyTrigger.Conditions.AddCondition(item =>
        {
            item._Operator = Zaldaren.Enums.Operators.Between;
            item.VariableGuid = sourceShape.DialData.Variable.Guid;
            item.FloatValue1 = sourceShape.DialData.Minimum;
            item.FloatValue2 = sourceShape.DialData.Maximum;
        });
    }
}
