/*
 * Wraps the seek-timeline flag that chooses a variable reference as a bool trigger unit, marked as
 * a non-event unit. The getter reads SeekTimelineData.UseVariableReference, and the setter writes
 * that flag and then points VariableGuid at a variable.
 */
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

internal sealed class SeekUseVariableUnitFactory(
    TriggerUnit<bool>.Factory factory
) : TriggerUnitFactory<bool>(factory)
{
    protected override bool IsEventUnit => false;

    protected override bool Getter(ITrigger trigger) => trigger.SeekTimelineData.UseVariableReference;

    protected override void Setter(bool value, ITrigger trigger)
    {
        trigger.SeekTimelineData.UseVariableReference = value;
        // VariableGuid is always reset, whether the flag goes on or off. It becomes the Guid of
        // the trigger's first variable, or Guid.Empty when Variables is empty or its first entry
        // is null.
        trigger.VariableGuid = trigger.Variables.FirstOrDefault()?.Guid ?? Guid.Empty;
    }
}
