using System.Drawing;

namespace Zaldaren.Design.Video.VideoInitializationInfo
{
    /// <summary>
    /// The video's initialization information, sets the video size and the
    /// media element thumbnail image
    /// </summary>
    public interface IVideoInitializationInfo
    {
        /// <summary>
        /// The video display size
        /// </summary>
        Size Size { get; }

        /// <summary>
        /// Duration in milliseconds.
        /// </summary>
        int DurationMilliseconds { get; }

        /// <summary>
        /// Frames per second.
        /// </summary>
        int FrameRate { get; }

        /// <summary>
        /// Sets the thumbnail image
        /// </summary>
        void InitializeThumbnail();
    }
}
