/*
 * Wraps TriggerName as a plain string unit marked as a non-event unit. The getter reads the name
 * from the trigger and the setter writes it back.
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

internal sealed class TriggerNameUnitFactory(
    TriggerUnit<string>.Factory factory
) : TriggerUnitFactory<string>(factory)
{
    protected override bool IsEventUnit => false;

    protected override string Getter(ITrigger trigger) => trigger.TriggerName;

    /// <summary>
    /// The name is stored as given. Nothing here checks it for being empty or unique.
    /// </summary>
    protected override void Setter(string value, ITrigger trigger) => trigger.TriggerName = value;
}
