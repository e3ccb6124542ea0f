/*
 * Wraps the media that a play, pause or stop media action targets as an IMedia unit built on
 * MediaTriggerUnitFactoryBase, marked as a non-event unit. Sound and video each have their own
 * Guid for each of the three actions, and ActionSubType (MediaSound or MediaVideo) picks which set
 * applies. The setter first works out ActionSubType from the kind of media, then stores the Guid
 * in the slot chosen by that subtype and by Action. GetMediaGuid reads through the same mapping by
 * way of the public static GetMediaShapeGuid.
 */
using System;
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
using Action = Zaldaren.Design.Triggers.Action;

#nullable enable


namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

internal sealed class TargetMediaTriggerUnitFactory(
    TriggerUnit<IMedia>.Factory factory
) : MediaTriggerUnitFactoryBase(factory)
{
    protected override bool IsEventUnit => false;

    /// <summary>
    /// Returns Guid.Empty for any subtype other than MediaSound or MediaVideo. Within those two
    /// subtypes, an action other than play, pause or stop throws ArgumentOutOfRangeException.
    /// </summary>
    public static Guid GetMediaShapeGuid(ITrigger trigger)
    {
        if (trigger.ActionSubType == ActionSubType.MediaSound)
        {
            return trigger.Action switch
            {
                Action.playMedia => trigger.PlaySoundGuid,
                Action.pauseMedia => trigger.PauseSoundGuid,
                Action.stopMedia => trigger.StopSoundGuid,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        if (trigger.ActionSubType == ActionSubType.MediaVideo)
        {
            return trigger.Action switch
            {
                Action.playMedia => trigger.PlayVideoGuid,
                Action.pauseMedia => trigger.PauseVideoGuid,
                Action.stopMedia => trigger.StopVideoGuid,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        return Guid.Empty;
    }

    protected override void Setter(IMedia value, ITrigger trigger)
    {
        if(value is not null)
        {
            // Sound is checked first, then video, and background audio is treated as sound. Media
            // that is none of these keeps the trigger's current ActionSubType.
            if (value.IsSound)
            {
                trigger.ActionSubType = ActionSubType.MediaSound;
            }
            else if (value.IsVideo)
            {
                trigger.ActionSubType = ActionSubType.MediaVideo;
            }
            else if (value.IsBackgroundAudio)
            {
                trigger.ActionSubType = ActionSubType.MediaSound;
            }
        }

        // A null value skips the subtype update above and clears whichever slot the existing
        // subtype and action select.
        var guid = value?.Guid ?? Guid.Empty;
        // The subtype set above decides which set of Guids is written. Example: a video with
        // Action pauseMedia first sets MediaVideo, then PauseVideoGuid. When the subtype is
        // neither sound nor video, nothing is stored.
        if (trigger.ActionSubType == ActionSubType.MediaSound)
        {
            switch (trigger.Action)
            {
                case Action.playMedia:
                    trigger.PlaySoundGuid = guid;
                    break;
                case Action.pauseMedia:
                    trigger.PauseSoundGuid = guid;
                    break;
                case Action.stopMedia:
                    trigger.StopSoundGuid = guid;
                    break;
                default:
                    // Throws for actions outside play, pause and stop. By this point ActionSubType
                    // may already have been changed above.
                    throw new ArgumentOutOfRangeException();
            }
        }
        else if (trigger.ActionSubType == ActionSubType.MediaVideo)
        {
            switch (trigger.Action)
            {
                case Action.playMedia:
                    trigger.PlayVideoGuid = guid;
                    break;
                case Action.pauseMedia:
                    trigger.PauseVideoGuid = guid;
                    break;
                case Action.stopMedia:
                    trigger.StopVideoGuid = guid;
                    break;
                default:
                    // Same rule as for sound: an action outside play, pause and stop throws after
                    // the subtype was set.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    protected override Guid GetMediaGuid(ITrigger trigger) => GetMediaShapeGuid(trigger);
}
