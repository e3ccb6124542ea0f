/*
 * Wraps the shape a set-focus action targets as an IShape unit, marked as a non-event unit. Only
 * the shape's Guid is stored on the trigger.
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

internal class SetFocusShapeUnitFactory(
    TriggerUnit<IShape>.Factory factory
) : TriggerUnitFactory<IShape>(factory)
{
    protected override bool IsEventUnit => false;

    /// <summary>
    /// The stored Guid is turned back into a shape through trigger.FindShape on every read, so the
    /// unit keeps no shape reference of its own.
    /// </summary>
    protected override IShape Getter(ITrigger trigger) => trigger.FindShape(trigger.SetFocusShapeGuid);

    /// <summary>
    /// A null shape clears the focus target by storing Guid.Empty.
    /// </summary>
    protected override void Setter(IShape value, ITrigger trigger) => trigger.SetFocusShapeGuid = value?.Guid ?? Guid.Empty;
}
