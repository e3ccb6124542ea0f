/*
 * Wraps the media object that raises a media event as an IMedia unit built on
 * MediaTriggerUnitFactoryBase, marked as an event unit. The Guid is kept in SourceObjectGuid, and
 * GetMediaGuid hands that Guid to the base class.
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

internal sealed class SourceMediaTriggerUnitFactoryBase(
    TriggerUnit<IMedia>.Factory factory
) : MediaTriggerUnitFactoryBase(factory)
{
    protected override bool IsEventUnit => true;

    /// <summary>
    /// Null clears the source to Guid.Empty. Unlike SourceObjectGuidUnitFactory, this setter does
    /// not touch the intersect, hover or drop lists.
    /// </summary>
    protected override void Setter(IMedia value, ITrigger trigger) => trigger.SourceObjectGuid = value?.Guid ?? Guid.Empty;

    protected override Guid GetMediaGuid(ITrigger trigger) => trigger.SourceObjectGuid;
}
