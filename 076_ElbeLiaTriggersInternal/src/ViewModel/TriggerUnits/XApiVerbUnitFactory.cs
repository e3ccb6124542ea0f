/*
 * Wraps the verb of an xAPI statement as an XApiVerb unit, marked as a non-event unit. The getter
 * reads XApiStatementVerb from the trigger and the setter writes it back.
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

internal sealed class XApiVerbUnitFactory(
    TriggerUnit<XApiVerb>.Factory factory
) : TriggerUnitFactory<XApiVerb>(factory)
{
    protected override bool IsEventUnit => false;

    protected override XApiVerb Getter(ITrigger trigger) => trigger.XApiStatementVerb;

    /// <summary>
    /// The verb is copied onto the trigger, and no other xAPI field is adjusted.
    /// </summary>
    protected override void Setter(XApiVerb value, ITrigger trigger) => trigger.XApiStatementVerb = value;
}
