/*
 * One audio, video or background-audio target for the play, pause and stop media actions, with a
 * required id, name and kind. StartMode is optional, and the names it holds depend on the kind: a
 * video start mode, an audio advance mode, or nothing for background audio.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class MediaTargetContextModel
    {
        [Description("Shape unique key or background playlist id for playMedia, pauseMedia, and stopMedia targetId.")]
        public required string Id { get; init; }

        [Description("Display name of the audio/video shape or background playlist.")]
        public required string Name { get; init; }

        [Description("audio or video for slide shapes; backgroundAudio for project background audio playlists.")]
        public required MediaTargetKind Kind { get; init; }

        [Description("Video: PlayMovie name (Automatically, FromTrigger / When triggered, WhenClicked, etc.). Audio: AdvanceMode name (Automatically, ByUser). Omitted for backgroundAudio.")]
        public string? StartMode { get; init; }
    }
}
