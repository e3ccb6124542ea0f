/*
 * Wraps the operator used on the target variable as an Operators unit, marked as a non-event unit.
 * For an adjust-variable action, choosing plain assignment also changes the assignment source.
 */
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

internal sealed class VariableOperatorUnitFactory(
    TriggerUnit<Operators>.Factory factory
) : TriggerUnitFactory<Operators>(factory)
{
    protected override bool IsEventUnit => false;

    protected override Operators Getter(ITrigger trigger) => trigger.VariableOperator;

    protected override void Setter(Operators value, ITrigger trigger)
    {
        trigger.VariableOperator = value;
        // Only an adjustVar action with the Assignment operator goes further. Every other
        // combination just stores the operator.
        if (trigger.Action != Action.adjustVar || value != Operators.Assignment)
        {
            return;
        }

        // The assignment is switched to take its value from a variable, and Variable1Guid is set
        // to the target variable itself, so the operand starts out as that same variable.
        trigger.AssignmentType = AssignmentType.Variable;
        trigger.Variable1Guid = trigger.VariableGuid;
    }
}
