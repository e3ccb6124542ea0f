using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    /// <summary>
    /// One cue point on a timeline, as OnTimelineEvent and SeekTimeline triggers name it.
    /// </summary>
    internal sealed class TimelineCuePointContextModel
    {
        [Description("Cue point id: cuePointId for OnTimelineEvent triggers, seekCuePointId for SeekTimeline triggers.")]
        public required int Id { get; init; }

        [Description("Display name of the cue point.")]
        public string? Name { get; init; }

        [Description("Time of the cue point on its timeline, in seconds.")]
        public double TimeSeconds { get; init; }
    }
}
