/*
 * Wraps the custom xAPI statement target as a string unit, marked as a non-event unit. Writing the
 * text also selects the custom target type.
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

internal sealed class XApiStatementCustomTargetUnitFactory(
    TriggerUnit<string>.Factory factory
) : TriggerUnitFactory<string>(factory)
{
    protected override bool IsEventUnit => false;

    protected override string Getter(ITrigger trigger) => trigger.XApiStatementCustomTarget;

    protected override void Setter(string value, ITrigger trigger)
    {
        trigger.XApiStatementCustomTarget = value;
        // Any write, even an empty string, sets XApiTargetType to Custom, whatever type was chosen
        // before.
        trigger.XApiTargetType = XApiTargetType.Custom;
    }
}
