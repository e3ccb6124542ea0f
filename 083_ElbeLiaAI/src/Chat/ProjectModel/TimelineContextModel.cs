using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    /// <summary>
    /// The timeline of the root slide or of one of its layers, with its cue points.
    /// </summary>
    internal sealed class TimelineContextModel
    {
        [Description("Unique key of the slide or layer that owns the timeline.")]
        public required string Id { get; init; }

        [Description("Display name of the slide or layer.")]
        public string? Name { get; init; }

        [Description("Cue points on this timeline, ordered by timeSeconds.")]
        public TimelineCuePointContextModel[] CuePoints { get; init; } = [];
    }
}
