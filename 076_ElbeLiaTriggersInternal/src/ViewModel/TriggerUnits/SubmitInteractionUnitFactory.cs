/*
 * Wraps SubmitInteractionGuid, the interaction a submit action refers to, as a Guid unit marked as
 * a non-event unit. The getter and setter map straight onto that one property.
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

internal sealed class SubmitInteractionUnitFactory(
    TriggerUnit<Guid>.Factory factory
) : TriggerUnitFactory<Guid>(factory)
{
    protected override bool IsEventUnit => false;

    protected override Guid Getter(ITrigger trigger) => trigger.SubmitInteractionGuid;

    /// <summary>
    /// The Guid is stored as given. Guid.Empty is accepted, and nothing checks that the interaction
    /// exists.
    /// </summary>
    protected override void Setter(Guid value, ITrigger trigger) => trigger.SubmitInteractionGuid = value;
}
