/*
 * Wraps the variable a seek-timeline action reads its target from as an IVariableWrapper unit,
 * marked as a non-event unit. Reads go through SeekTimelineHelper.GetTargetVariable. Writes store
 * the chosen variable's Guid on the trigger.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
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

internal sealed class SeekVariableUnitFactory(
    TriggerUnit<IVariableWrapper>.Factory factory
) : TriggerUnitFactory<IVariableWrapper>(factory)
{
    protected override bool IsEventUnit => false;

    protected override IVariableWrapper Getter(ITrigger trigger) =>
        SeekTimelineHelper.GetTargetVariable(trigger);

    protected override void Setter(IVariableWrapper value, ITrigger trigger)
    {
        // Choosing a variable always turns UseVariableReference on, so the flag cannot stay false
        // once a variable is picked through this unit.
        trigger.SeekTimelineData.UseVariableReference = true;
        // value is dereferenced with no null check, so callers must pass a non-null wrapper.
        trigger.VariableGuid = value.Guid;
    }
}
