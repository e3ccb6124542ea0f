/*
 * Wraps the slide whose timeline a pause, resume or seek timeline action controls as a nullable
 * ISlide unit, marked as a non-event unit. Each action has its own Guid slot, and seek uses
 * SeekTimelineData.Target. In the getter, ActionSubType Me returns the trigger's own slide at
 * once. The setter recomputes ActionSubType from the Guid it stores.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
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
using Action = Zaldaren.Design.Triggers.Action;

#nullable enable


namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class TimelineTargetUnitFactory(
    TriggerUnit<ISlide?>.Factory factory
) : TriggerUnitFactory<ISlide?>(factory)
{
    protected override bool IsEventUnit => false;

    protected override ISlide? Getter(ITrigger trigger)
    {
        // A Guid equal to the root slide's Guid returns the root itself. Any other Guid is looked
        // up among the root's sub-slides, giving null when none match and throwing if several
        // match.
        ISlide? GetSlideFromGuid(Guid slideGuid) =>
            !trigger.Slide.RootSlide.Guid.Equals(slideGuid)
                ? trigger.Slide.RootSlide.SubSlides.SingleOrDefault(slide => slide.Guid.Equals(slideGuid))
                : trigger.Slide.RootSlide;

        // This is checked before Action, so Me returns the trigger's own slide even for actions
        // outside the three timeline ones.
        if (trigger.ActionSubType == ActionSubType.Me)
        {
            return trigger.Slide;
        }

        return trigger.Action switch
        {
            Action.PauseTimeline => GetSlideFromGuid(trigger.PauseTimelineGuid),
            Action.ResumeTimeline => GetSlideFromGuid(trigger.ResumeTimelineGuid),
            Action.SeekTimeline => GetSlideFromGuid(trigger.SeekTimelineData.Target),
            _ => null
        };
    }

    protected override void Setter(ISlide? value, ITrigger trigger)
    {
        var guid = value?.Guid ?? Guid.Empty;
        // Other actions store no Guid, but the subtype below is still updated.
        switch (trigger.Action)
        {
            case Action.PauseTimeline:
                trigger.PauseTimelineGuid = guid;
                break;
            case Action.ResumeTimeline:
                trigger.ResumeTimelineGuid = guid;
                break;
            case Action.SeekTimeline:
                trigger.SeekTimelineData.Target = guid;
                break;
        }

        // Example: choosing the trigger's own slide gives Me. Choosing the root while the trigger
        // sits on a sub-slide, or passing null, gives Specific.
        trigger.ActionSubType = guid.Equals(trigger.Slide.Guid)
            ? ActionSubType.Me
            : ActionSubType.Specific;
    }
}
