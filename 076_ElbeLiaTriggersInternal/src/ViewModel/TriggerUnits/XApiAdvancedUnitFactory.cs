/*
 * Wraps the advanced xAPI statement as a tuple unit of JSON text and display name, marked as a
 * non-event unit. Both values are read from the trigger and written back to it.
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

internal sealed class XApiAdvancedUnitFactory(
    TriggerUnit<(string json, string displayName)>.Factory factory
) : TriggerUnitFactory<(string json, string displayName)>(factory)
{
    protected override bool IsEventUnit => false;

    protected override (string json, string displayName) Getter(ITrigger trigger) => (trigger.XApiAdvancedJson, trigger.XApiAdvancedDisplayName);

    /// <summary>
    /// Both fields are written from the same tuple, so the JSON and its display name always change
    /// as a pair.
    /// </summary>
    protected override void Setter((string json, string displayName) value, ITrigger trigger)
    {
        trigger.XApiAdvancedJson = value.json;
        trigger.XApiAdvancedDisplayName = value.displayName;
    }
}
