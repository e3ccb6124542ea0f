/*
 * Describes a seek-timeline trigger target in a form the model can read and write, built from the
 * stored target time data. The constructor picks exactly one seek kind and fills only that kind's
 * value, plus the playback fields. HasApplicableChanges tells whether any field was set at all.
 */
using Design = Zaldaren.Design;
using System.ComponentModel;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
/// Seek timeline trigger data.
/// </summary>
internal sealed class SeekTimelineDataModel
{
    [Description("How the seek time is specified: Time (absolute seconds), Cuepoint (timeline cue point id), Relative (seconds forward/back from current time), StartOfTimeline, or EndOfTimeline. Variable-based seek is not supported.")]
    public SeekTimeType? SeekTimeType { get; init; }

    [Description("Absolute seek position in seconds when seekTimeType is Time.")]
    public double? SeekTimeSeconds { get; init; }

    [Description("Cue point id from timelines[].cuePoints when seekTimeType is Cuepoint.")]
    public int? SeekCuePointId { get; init; }

    [Description("Relative seek offset in seconds when seekTimeType is Relative (positive = forward, negative = back).")]
    public double? SeekRelativeTimeSeconds { get; init; }

    [Description("When true, also change playback state after seeking.")]
    public bool? ModifyPlaybackState { get; init; }

    [Description("Playback state to apply when modifyPlaybackState is true: Play or Pause.")]
    public SeekPlaybackState? SeekPlaybackState { get; init; }

    public SeekTimelineDataModel() { }

    public SeekTimelineDataModel(ITargetTimeData data)
    {
        // Variable-based seeks are not expressed here, so every property stays null and
        // HasApplicableChanges returns false.
        if (data.UseVariableReference)
            return;

        // The order matters: the relative flag is checked before the infinities, so a relative
        // seek keeps its offset even if it is infinite; otherwise positive infinity means end of
        // timeline and negative infinity means start.
        if (data.UseRelativeTime)
        {
            SeekTimeType = Zaldaren.Design.Triggers.SeekTimeType.Relative;
            SeekRelativeTimeSeconds = data.RelativeTime;
        }
        else if (double.IsPositiveInfinity(data.RelativeTime))
        {
            SeekTimeType = Zaldaren.Design.Triggers.SeekTimeType.EndOfTimeline;
        }
        else if (double.IsNegativeInfinity(data.RelativeTime))
        {
            SeekTimeType = Zaldaren.Design.Triggers.SeekTimeType.StartOfTimeline;
        }
        else if (data.CuePoint != int.MinValue + 1)
        {
            SeekTimeType = Zaldaren.Design.Triggers.SeekTimeType.Cuepoint;
            SeekCuePointId = data.CuePoint;
        }
        else
        {
            SeekTimeType = Zaldaren.Design.Triggers.SeekTimeType.Time;
            SeekTimeSeconds = data.TimeSeconds;
        }

        // This is set for all non-variable data, so such a model always reports changes; the
        // playback state is filled only when playback is modified.
        ModifyPlaybackState = data.ModifyPlaybackState;
        if (data.ModifyPlaybackState)
            SeekPlaybackState = data.PlaybackState;
    }

    internal bool HasApplicableChanges() =>
        SeekTimeType.HasValue
        || SeekTimeSeconds.HasValue
        || SeekCuePointId.HasValue
        || SeekRelativeTimeSeconds.HasValue
        || ModifyPlaybackState.HasValue
        || SeekPlaybackState.HasValue;
}
