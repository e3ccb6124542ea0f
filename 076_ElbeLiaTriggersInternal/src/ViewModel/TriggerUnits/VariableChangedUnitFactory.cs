/*
 * Wraps the variable whose change raises the event as an IVariableWrapper unit, marked as an event
 * unit. Only the variable's Guid is kept, in VariableChangeGuid.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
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

internal sealed class VariableChangedUnitFactory(
    TriggerUnit<IVariableWrapper>.Factory factory
) : TriggerUnitFactory<IVariableWrapper>(factory)
{
    protected override bool IsEventUnit => true;

    /// <summary>
    /// trigger.GetVariable resolves the stored Guid on each read, and the result is typed as
    /// nullable.
    /// </summary>
    protected override IVariableWrapper? Getter(ITrigger trigger) => trigger.GetVariable(trigger.VariableChangeGuid);

    /// <summary>
    /// Null clears the watched variable by storing Guid.Empty.
    /// </summary>
    protected override void Setter(IVariableWrapper? value, ITrigger trigger) =>
        trigger.VariableChangeGuid = value != null ? value.Guid : Guid.Empty;
}
