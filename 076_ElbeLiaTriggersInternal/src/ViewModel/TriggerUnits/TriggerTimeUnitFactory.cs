/*
 * Wraps the trigger's whole ITriggerTime object as a unit marked as an event unit. The getter and
 * setter map straight onto TriggerTime.
 */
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

internal sealed class TriggerTimeUnitFactory(
    TriggerUnit<ITriggerTime>.Factory factory
) : TriggerUnitFactory<ITriggerTime>(factory)
{
    protected override bool IsEventUnit => true;

    protected override ITriggerTime Getter(ITrigger trigger) => trigger.TriggerTime;

    /// <summary>
    /// The given object replaces TriggerTime as it is. TimeTypeUnitFactory writes the same property
    /// when the time type is switched.
    /// </summary>
    protected override void Setter(ITriggerTime value, ITrigger trigger) => trigger.TriggerTime = value;
}
