/*
 * Groups variable-change triggers by the variable they watch. Two keys are equal when both are of
 * this exact type and hold the same variable guid, and the hash uses only that guid. Every trigger
 * whose variable guid is not valid maps to Guid.Empty, so all such triggers share one group.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class VariableChangedTriggerGroupKey : ITriggerGroupKey
{
    private readonly Guid variableGuid;

    public VariableChangedTriggerGroupKey(ITrigger trigger)
    {
        variableGuid = trigger.IsVariableChangedGuidValid
            ? trigger.VariableChangeGuid
            : Guid.Empty;
    }

    public bool Equals(ITriggerGroupKey other)
    {
        return other is VariableChangedTriggerGroupKey groupKey && variableGuid.Equals(groupKey.variableGuid);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        if (obj.GetType() != GetType())
            return false;
        return Equals((ITriggerGroupKey)obj);
    }

    public override int GetHashCode()
    {
        return variableGuid.GetHashCode();
    }
}
