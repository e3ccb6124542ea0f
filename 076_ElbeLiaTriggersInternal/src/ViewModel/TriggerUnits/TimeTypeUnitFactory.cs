/*
 * Wraps the choice between a plain time and a timeline cue point as a bool unit, marked as an
 * event unit. The bool is worked out from the type of TriggerTime, and writing it replaces
 * TriggerTime with a new object.
 */
using System.Linq;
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

internal sealed class TimeTypeUnitFactory(
    TriggerUnit<bool>.Factory factory
) : TriggerUnitFactory<bool>(factory)
{
    protected override bool IsEventUnit => true;

    /// <summary>
    /// True only when TriggerTime is a CuePointTriggerTime. Every other time type reads as false.
    /// </summary>
    protected override bool Getter(ITrigger trigger) => trigger.TriggerTime is CuePointTriggerTime;

    /// <summary>
    /// False replaces the time with TimeTriggerTime(0), which drops any earlier offset. True builds
    /// a time from the slide's first timeline cue point through TriggerTimeFactory.Create, passing
    /// null when the slide has no cue points.
    /// </summary>
    protected override void Setter(bool value, ITrigger trigger) =>
        trigger.TriggerTime = !value
            ? new TimeTriggerTime(0)
            : TriggerTimeFactory.Create(trigger.Slide.TimelineCuePoints.FirstOrDefault());
}
