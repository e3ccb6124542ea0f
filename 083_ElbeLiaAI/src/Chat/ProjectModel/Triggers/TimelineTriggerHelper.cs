/*
 * Writes timeline settings from a TriggerModel into trigger data, covering "seek timeline" actions
 * and "OnTimelineEvent" conditions. Seek data encodes one of several modes in shared fields: a cue
 * point id, absolute seconds, a relative offset flagged by UseRelativeTime, or an infinite
 * RelativeTime for start or end. Each writer therefore clears the other encodings first, and
 * GetEffectiveSeekTimeType reads the same encoding back. The timeline whose cue points are
 * consulted is resolved from the trigger's target or source id, then stored Guids, then the
 * current slide.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using static ElbeLia.Story;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class TimelineTriggerHelper
{
    /// <summary>
    /// Marker values stored in CuePoint and TimeSeconds to mean "none chosen".
    /// GetEffectiveSeekTimeType, ApplyDefaultSeekTime and the Time case compare against them.
    /// </summary>
    private const int NoCuePointSelected = -2147483647;
    private const double NoTimeSelected = -2147483646d;

    internal static void ApplySeekTimelineAction(
        TriggerModel triggerModel,
        ITriggerBase trigger,
        ISlideBase slideBase,
        bool actionChanging,
        ProjectModelHelper projectModelHelper,
        TriggerTargetHelper triggerTargetHelper)
    {
        if (trigger.Data.Action != Zaldaren.Design.Triggers.Action.SeekTimeline)
        {
            return;
        }

        ISlideBase timelineTarget = ResolveTimelineTargetForTrigger(trigger, slideBase, projectModelHelper, triggerTargetHelper);
        if (triggerModel.SeekTimelineData is not null)
        {
            ApplySeekTimeline(trigger, triggerModel.SeekTimelineData, timelineTarget);
            return;
        }

        // With no seek data in the model, defaults are applied only when the action is just being
        // switched to seek, so an existing seek setup survives unrelated edits.
        if (actionChanging)
        {
            ApplyDefaultSeekTime(trigger);
        }
    }

    internal static void ApplyOnTimelineEvent(
        TriggerModel triggerModel,
        ITriggerBase trigger,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper)
    {
        // An event given in the model overrides the one already on the trigger.
        string? onStringEvent = triggerModel.OnStringEvent ?? trigger.Data.OnStringEvent;
        if (!string.Equals(onStringEvent, "OnTimelineEvent", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        // A cue point wins over an absolute time when both are given.
        if (triggerModel.CuePointId is not null)
        {
            ISlideBase timelineSource =
                ResolveTimelineSourceForOnTimelineEvent(triggerModel, trigger, slideBase, projectModelHelper);
            ApplyOnTimelineEventCuePoint(trigger, timelineSource, triggerModel.CuePointId.Value);
            return;
        }

        if (triggerModel.TimeSeconds is not null)
        {
            ApplyOnTimelineEventAbsoluteTime(trigger, triggerModel.TimeSeconds.Value);
        }
    }

    internal static void ApplySeekTimeline(ITriggerBase trigger, SeekTimelineDataModel model, ISlideBase timelineTarget)
    {
        if (model is null)
        {
            return;
        }

        ITargetTimeData seekData = trigger.Data.SeekTimelineData;
        // Literal values are always written, so the variable-reference mode is turned off first.
        seekData.UseVariableReference = false;

        if (model.ModifyPlaybackState.HasValue)
        {
            seekData.ModifyPlaybackState = model.ModifyPlaybackState.Value;
        }

        if (model.SeekPlaybackState.HasValue)
        {
            seekData.PlaybackState = model.SeekPlaybackState.Value;
        }

        // An explicit SeekTimeType decides alone; otherwise the first present of seconds, cue
        // point, relative offset is used. E.g. SeekTimeSeconds 5 with SeekCuePointId 3 and no type
        // gives time 5 with the cue point cleared.
        if (model.SeekTimeType is not null)
        {
            ApplySeekTimeType(trigger, model, timelineTarget);
            return;
        }

        if (model.SeekTimeSeconds.HasValue)
        {
            seekData.CuePoint = NoCuePointSelected;
            ClearRelativeSeekTime(seekData);
            seekData.TimeSeconds = model.SeekTimeSeconds.Value;
            return;
        }

        if (model.SeekCuePointId.HasValue)
        {
            ApplySeekTimelineCuePoint(trigger, timelineTarget, model.SeekCuePointId.Value);
            return;
        }

        // Only the flag and offset are set here; TimeSeconds keeps whatever it held.
        if (model.SeekRelativeTimeSeconds.HasValue)
        {
            seekData.CuePoint = NoCuePointSelected;
            seekData.UseRelativeTime = true;
            seekData.RelativeTime = model.SeekRelativeTimeSeconds.Value;
        }
    }

    internal static void ApplyDefaultSeekTime(ITriggerBase trigger)
    {
        ITargetTimeData seekData = trigger.Data.SeekTimelineData;
        seekData.UseVariableReference = false;
        ClearRelativeSeekTime(seekData);
        seekData.CuePoint = NoCuePointSelected;
        // Doubles are compared with a tolerance; a time still holding the "none" marker (left by
        // an unknown cue point) becomes 0, and any real time is kept.
        if (Math.Abs(seekData.TimeSeconds - NoTimeSelected) < 0.00001)
        {
            seekData.TimeSeconds = 0;
        }
    }

    internal static ITimelineCuePoint? GetCuePoint(ISlideBase? timelineTarget, int cuePointId)
    {
        if (timelineTarget?.TimelineCuePoints is null)
        {
            return null;
        }

        // Returns the first cue point with that id, or null when the timeline has none or no
        // match.
        return timelineTarget.TimelineCuePoints.FirstOrDefault(marker => marker.Id == cuePointId);
    }

    /// <summary>
    /// Model fields are checked in the same priority ApplySeekTimeline uses, then the stored
    /// encoding. UseRelativeTime is checked before the infinities because start and end are stored
    /// with that flag cleared. A null model and null data yield Time.
    /// </summary>
    internal static SeekTimeType GetEffectiveSeekTimeType(
        SeekTimelineDataModel? model,
        ITargetTimeData? existingData)
    {
        if (model?.SeekTimeType is not null)
        {
            return model.SeekTimeType.Value;
        }
        if (model?.SeekTimeSeconds is not null)
        {
            return SeekTimeType.Time;
        }
        if (model?.SeekCuePointId is not null)
        {
            return SeekTimeType.Cuepoint;
        }
        if (model?.SeekRelativeTimeSeconds is not null)
        {
            return SeekTimeType.Relative;
        }

        if (existingData is null)
        {
            return SeekTimeType.Time;
        }
        if (existingData.UseRelativeTime)
        {
            return SeekTimeType.Relative;
        }
        if (double.IsPositiveInfinity(existingData.RelativeTime))
        {
            return SeekTimeType.EndOfTimeline;
        }
        if (double.IsNegativeInfinity(existingData.RelativeTime))
        {
            return SeekTimeType.StartOfTimeline;
        }
        if (existingData.CuePoint != NoCuePointSelected)
        {
            return SeekTimeType.Cuepoint;
        }

        return SeekTimeType.Time;
    }

    private static void ApplyOnTimelineEventAbsoluteTime(ITriggerBase trigger, double timeSeconds)
    {
        // The trigger-level CuePoint is set to 0 here, not to the seek-data marker.
        trigger.Data.CuePoint = 0;
        trigger.Data.TimeSeconds = timeSeconds;
    }

    private static void ApplyOnTimelineEventCuePoint(ITriggerBase trigger, ISlideBase timelineTarget, int cuePointId)
    {
        trigger.Data.CuePoint = cuePointId;
        ITimelineCuePoint? cuePoint = GetCuePoint(timelineTarget, cuePointId);
        // Cue point times are in milliseconds, so 2500 becomes 2.5 seconds; if the cue point is
        // not found, the previous time stays.
        trigger.Data.TimeSeconds = cuePoint is not null
            ? TimeSpan.FromMilliseconds(cuePoint.Time).TotalSeconds
            : trigger.Data.TimeSeconds;
    }

    private static void ApplySeekTimeType(ITriggerBase trigger, SeekTimelineDataModel model, ISlideBase timelineTarget)
    {
        ITargetTimeData seekData = trigger.Data.SeekTimelineData;
        // Captured before clearing, because the Relative case may reuse it.
        double previousRelativeTime = seekData.RelativeTime;
        ClearRelativeSeekTime(seekData);

        switch (model.SeekTimeType)
        {
            case SeekTimeType.Cuepoint:
                // Without a model id, the cue point already stored is re-resolved against the
                // target timeline.
                ApplySeekTimelineCuePoint(
                    trigger,
                    timelineTarget,
                    model.SeekCuePointId ?? seekData.CuePoint);
                break;
            case SeekTimeType.Time:
                seekData.CuePoint = NoCuePointSelected;
                // Model seconds win; otherwise the existing time is kept unless it is the "none"
                // marker, which becomes 0.
                seekData.TimeSeconds = model.SeekTimeSeconds
                    ?? (Math.Abs(seekData.TimeSeconds - NoTimeSelected) < 0.00001
                        ? 0
                        : seekData.TimeSeconds);
                break;
            case SeekTimeType.Relative:
                seekData.RelativeTime = model.SeekRelativeTimeSeconds ?? previousRelativeTime;
                // The reused value may be NaN (cleared) or infinite (start/end), so switching from
                // EndOfTimeline to Relative with no offset yields 0.
                if (double.IsNaN(seekData.RelativeTime) || double.IsInfinity(seekData.RelativeTime))
                {
                    seekData.RelativeTime = 0;
                }

                seekData.UseRelativeTime = true;
                break;
            case SeekTimeType.StartOfTimeline:
                // Start and end are stored only as infinite relative times with UseRelativeTime
                // false, as left by the clear above.
                seekData.RelativeTime = double.NegativeInfinity;
                break;
            case SeekTimeType.EndOfTimeline:
                seekData.RelativeTime = double.PositiveInfinity;
                break;
            default:
                // Any enum value not handled above throws instead of leaving the seek data half
                // cleared.
                throw new ArgumentOutOfRangeException(nameof(SeekTimelineDataModel.SeekTimeType), model.SeekTimeType, null);
        }
    }

    private static void ClearRelativeSeekTime(ITargetTimeData data)
    {
        data.UseRelativeTime = false;
        // NaN marks "no relative time"; it is neither finite nor infinite, so
        // GetEffectiveSeekTimeType skips the start/end checks.
        data.RelativeTime = double.NaN;
    }

    private static void ApplySeekTimelineCuePoint(ITriggerBase trigger, ISlideBase timelineTarget, int cuePointId)
    {
        ITargetTimeData seekData = trigger.Data.SeekTimelineData;
        ClearRelativeSeekTime(seekData);
        seekData.CuePoint = cuePointId;
        ITimelineCuePoint? cuePoint = GetCuePoint(timelineTarget, cuePointId);
        // An unknown cue point stores the "none" time marker, which later Time and default
        // handling turn into 0.
        seekData.TimeSeconds = cuePoint is not null
            ? TimeSpan.FromMilliseconds(cuePoint.Time).TotalSeconds
            : NoTimeSelected;
    }

    private static ISlideBase ResolveTimelineTargetForTrigger(
        ITriggerBase trigger,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper,
        TriggerTargetHelper triggerTargetHelper)
    {
        // The target id text wins when it names a timeline on this slide; otherwise the Guid
        // stored for the current action is used.
        string? targetIdText = triggerTargetHelper.GetTargetId(trigger);
        if (!string.IsNullOrEmpty(targetIdText) &&
            projectModelHelper.TryGetTimelineTargetOnSlide(slideBase, targetIdText, out ISlideBase? resolvedTimelineTarget, out _))
        {
            return resolvedTimelineTarget!;
        }

        Guid targetGuid = trigger.Data.Action switch
        {
            Zaldaren.Design.Triggers.Action.SeekTimeline => trigger.Data.SeekTimelineData.Target,
            Zaldaren.Design.Triggers.Action.PauseTimeline => trigger.Data.PauseTimelineGuid,
            Zaldaren.Design.Triggers.Action.ResumeTimeline => trigger.Data.ResumeTimelineGuid,
            _ => Guid.Empty,
        };

        if (targetGuid == Guid.Empty)
        {
            return slideBase;
        }

        // Only the root slide and its sub-slides are matched by Guid; an unmatched Guid falls back
        // to the current slide.
        ISlide? rootSlide = SlideContextHelper.GetRootSlide(slideBase) as ISlide;
        if (rootSlide is not null && rootSlide.Guid == targetGuid)
        {
            return rootSlide;
        }

        if (rootSlide is not null &&
            rootSlide.SubSlides.FirstOrDefault(subSlide => subSlide.Guid == targetGuid) is { } subSlide)
        {
            return subSlide;
        }

        return slideBase;
    }

    private static ISlideBase ResolveTimelineSourceForOnTimelineEvent(
        TriggerModel triggerModel,
        ITriggerBase trigger,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper)
    {
        // The model's source id wins; otherwise the trigger's own source id is used.
        string? sourceId = !string.IsNullOrEmpty(triggerModel.SourceId)
            ? triggerModel.SourceId
            : TriggerModel.GetSourceId(trigger);

        if (!string.IsNullOrEmpty(sourceId) &&
            projectModelHelper.TryGetTimelineTargetOnSlide(slideBase, sourceId, out ISlideBase? resolved, out _))
        {
            return resolved!;
        }

        // If nothing resolves, the trigger's owner is used when it is a slide or layer, else the
        // current slide.
        return trigger.ITrigger as ISlideBase ?? slideBase;
    }
}
