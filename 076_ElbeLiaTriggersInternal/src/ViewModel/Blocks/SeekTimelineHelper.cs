/*
 * Collects the shared rules the seek blocks use to read a trigger's SeekTimelineData: which slide
 * is the seek target, whether a cue point is set, and what kind of target the data describes. The
 * int and double constants are sentinels meaning no cue point and no time.
 */
using System;
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal static class SeekTimelineHelper {
    public const int InvalidCuePointId = -2147483647;
    private const double InvalidTimeSeconds = -2147483646d;

    public static ISlide GetTargetSlide(ITrigger trigger) {
        ISlide slide = null;
        // An empty target GUID means there is no target. Otherwise the trigger's own slide is
        // tried first, then the root slide's sub-slides, then the root itself. With no slide on
        // the trigger the result is null.
        if (trigger.SeekTimelineData.Target == Guid.Empty) {
            return null;
        }

        if (trigger.Slide?.Guid == trigger.SeekTimelineData.Target) {
            slide = trigger.Slide;
        } else if (trigger.Slide != null) {
            ISlide rootSlide = trigger.Slide.RootSlide;
            slide = Enumerable.Append(rootSlide.SubSlides, rootSlide)
                .FirstOrDefault(subSlide => subSlide.Guid == trigger.SeekTimelineData.Target);
        }

        return slide;
    }

    public static bool TryGetCuePoint(ITrigger trigger, out ITimelineCuePoint timelineCuePoint) {
        timelineCuePoint = null;
        int id = trigger.SeekTimelineData.CuePoint;
        // With the sentinel ID, the result is true only if the time also holds its sentinel, and
        // the out value stays null.
        if (id == InvalidCuePointId) {
            return trigger.SeekTimelineData.TimeSeconds == InvalidTimeSeconds;
        }

        // Falls back to the trigger's own slide when no target slide is found.
        timelineCuePoint = (GetTargetSlide(trigger) ?? trigger.Slide)
            .TimelineCuePoints.FirstOrDefault(markerToEvaluate => markerToEvaluate.Id == id);
        return timelineCuePoint != null;
    }

    /// <summary>
    /// Checks run in priority order: the relative flag comes first, then an infinite RelativeTime
    /// marks the end (+∞) or start (−∞), then a found cue point, and otherwise plain time. For
    /// example, UseRelativeTime false with RelativeTime +∞ gives EndOfTimeline even when a cue
    /// point ID is stored.
    /// </summary>
    public static SeekTimeType GetTimeType(this ITrigger trigger) {
        if (trigger.SeekTimelineData.UseRelativeTime) {
            return SeekTimeType.Relative;
        }

        if (double.IsPositiveInfinity(trigger.SeekTimelineData.RelativeTime)) {
            return SeekTimeType.EndOfTimeline;
        }

        if (double.IsNegativeInfinity(trigger.SeekTimelineData.RelativeTime)) {
            return SeekTimeType.StartOfTimeline;
        }

        bool hasCuePoint = TryGetCuePoint(trigger, out _);
        return hasCuePoint ? SeekTimeType.Cuepoint : SeekTimeType.Time;
    }

    public static IVariableWrapper GetTargetVariable(ITrigger trigger) {
        // Only a Number variable whose GUID matches VariableGuid counts; anything else yields
        // null.
        return trigger.Variables.FirstOrDefault(variable =>
            variable.VariableDataType == Zaldaren.Enums.VariableDataType.Number &&
            variable.Guid.Equals(trigger.VariableGuid));
    }

    public static bool CanModifyPlaybackState(ITrigger trigger) {
        // Only the end-of-timeline target rules out changing playback.
        return GetTimeType(trigger) != SeekTimeType.EndOfTimeline;
    }
}
