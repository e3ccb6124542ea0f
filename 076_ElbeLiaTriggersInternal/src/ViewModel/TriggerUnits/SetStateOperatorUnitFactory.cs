/*
 * Wraps the operator of a set-state action as a StateOperators unit, marked as a non-event unit.
 * When the operator is written, the setter also checks that the state name still suits the new
 * operator.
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

internal sealed class SetStateOperatorUnitFactory(
    TriggerUnit<StateOperators>.Factory factory
) : TriggerUnitFactory<StateOperators>(factory)
{
    protected override bool IsEventUnit => false;

    protected override StateOperators Getter(ITrigger trigger) => trigger.SetStateOperator;

    protected override void Setter(StateOperators value, ITrigger trigger)
    {
        trigger.SetStateOperator = value;
        // Only NOTAssignment requires a toggle state. If ShapeStatesHelpers.IsToggleState rejects
        // the current SetShapeStateName, the name is replaced by DefaultToggleShape. Every other
        // operator leaves the name untouched.
        if (trigger.SetStateOperator == StateOperators.NOTAssignment && !ShapeStatesHelpers.IsToggleState(trigger.SetShapeStateName))
        {
            trigger.SetShapeStateName = ShapeStatesHelpers.DefaultToggleShape;
        }
    }
}
