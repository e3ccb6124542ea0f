namespace Zaldaren.ScreenRecorder.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// Files the recorder leaves in a recording's session folder beside the video.
    /// </summary>
    public static class RecordingSidecarNames
    {
        /// <summary>The still images of a recording, the preferred one first.</summary>
        public static IReadOnlyList<string> StillFileNamesByPreference { get; } = new[] { "poster.png", "thumbnail.png" };
    }
}
