/*
 * Wraps SetShapeStateName, the state a set-state action applies, as a plain string unit marked as
 * a non-event unit. SetShapeStateUnitFactory reads and rewrites this value through the factory's
 * Ungrouped accessor whenever its target changes.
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

internal sealed class SetStateNameUnitFactory(
    TriggerUnit<string>.Factory factory
) : TriggerUnitFactory<string>(factory)
{
    protected override bool IsEventUnit => false;

    protected override string Getter(ITrigger trigger) => trigger.SetShapeStateName;

    /// <summary>
    /// The string is stored unchanged. Nothing here checks that the target shape actually has a
    /// state with that name.
    /// </summary>
    protected override void Setter(string value, ITrigger trigger) => trigger.SetShapeStateName = value;
}
