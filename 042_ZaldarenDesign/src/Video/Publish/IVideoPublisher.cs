using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.Video.Publish
{
    /// <summary>
    /// Builds the player objects for a video.
    /// </summary>
    public interface IVideoPublisher
    {
        /// <summary>
        /// Creates the player's stage object for this object (the ui block for the video) using the
        /// default video control skin.
        /// </summary>
        bwStageObject CreateStageObject(VideoPublishArgs e, DrawingTheme drawingTheme = null);

        /// <summary>
        /// Generates the stage object for a video marker, includes only runtimebuttons.png and transcript.png
        /// </summary>
        bwStageObject CreateStageObjectForMarker(VideoPublishArgs e);

        /// <summary>
        /// Creates the player's object data for this object (the script data for the video)
        /// </summary>
        bwObjectData CreateObjectData(VideoPublishArgs e);
    }
}
