/*
 * Presents the trigger's Variable1Guid as a variable wrapper. Reading resolves the Guid through
 * GetVariable, and writing stores the wrapper's Guid.
 */
using Zaldaren.Design.Triggers;
using System;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class AssignmentVariableUnitFactory(TriggerUnit<IVariableWrapper>.Factory factory) : TriggerUnitFactory<IVariableWrapper>(factory)
{
    protected override bool IsEventUnit => false;

    protected override IVariableWrapper Getter(ITrigger trigger) =>
        trigger.GetVariable(trigger.Variable1Guid);

    protected override void Setter(IVariableWrapper value, ITrigger trigger)
    {
        // A null wrapper clears the reference by storing Guid.Empty.
        trigger.Variable1Guid = value?.Guid ?? Guid.Empty;
    }
}
