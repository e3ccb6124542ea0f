using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Autofac;
using Autofac.Core;
using Autofac.Core.Lifetime;
using Autofac.Features.AttributeFilters;
using Autofac.Features.Decorators;
using Autofac.Features.GeneratedFactories;
using Autofac.Features.Indexed;
using Autofac.Features.LightweightAdapters;
using Autofac.Features.Metadata;
using Autofac.Features.OwnedInstances;
using Autofac.Features.ResolveAnything;

#nullable enable


namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

/// <summary>
/// Adapts the variable an assignment action changes, and fixes the dependent fields when its data
/// type changes.
/// </summary>
internal sealed class TargetVariableUnitFactory(
    TriggerUnit<IVariableWrapper>.Factory factory
) : TriggerUnitFactory<IVariableWrapper>(factory)
{
    protected override bool IsEventUnit => false;

    protected override IVariableWrapper? Getter(ITrigger trigger) => trigger.GetVariable(trigger.VariableGuid);

    protected override void Setter(IVariableWrapper value, ITrigger trigger)
    {
        var old = trigger.GetVariable(trigger.VariableGuid);
        trigger.VariableGuid = value?.Guid ?? Guid.Empty;
        // Stops when the value is null or the data type is unchanged; a previously missing
        // variable counts as a change.
        if (value == null || old != null && old.VariableDataType == value.VariableDataType)
        {
            return;
        }

        // Based on new variables data type reset the operator to the first one that is valid.
        trigger.VariableOperator = Zaldaren.EnumHelper.GetValues<Operators>()
                                              .Where(op => TriggerObjectHelper.OperatorValidForVariableAssignment(op, value))
                                              .OrderByDescending(var => var.Equals(trigger.VariableOperator))
                                              .First();

        // The only thing that is different about "random" is it doesn't accept a variable as a value. So if the assignment type
        // is random and we move from a number to true|false then turn into set value.
        if (trigger.AssignmentType == AssignmentType.Random && value.VariableDataType != VariableDataType.Number)
        {
            trigger.AssignmentType = AssignmentType.Value;
        }

        // If assignment is variable and the new primary variable is not the same type as the operand variable then we will clear the operand variable. 
        if (trigger.AssignmentType == AssignmentType.Variable && trigger.GetVariable(trigger.Variable1Guid)?.VariableDataType != value.VariableDataType)
        {
            // Checked after the random reset, so a random assignment turned into a value one is
            // not cleared here.
            trigger.Variable1Guid = Guid.Empty;
        }
    }
}
