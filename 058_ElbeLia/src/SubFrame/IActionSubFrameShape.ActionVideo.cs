using Zaldaren.Design;
using ElbeLia.Capture.Interfaces;
using System.Drawing;

namespace ElbeLia.SubFrame
{
    /// <summary>
    /// Represents an interface for an Action Video video shape in Zaldaren Storyline.
    /// </summary>
    public partial interface IActionSubFrameShape
    {
        /// <summary>
        /// Gets or sets a value indicating whether the video uses a pause frame.
        /// </summary>
        bool UsesPauseFrame { get; set; }

        /// <summary>
        /// Gets or sets the pause frame of the video.
        /// </summary>
        int PauseFrame { get; set; }

        /// <summary>
        /// Gets or sets the recording rectangle.
        /// </summary>
        Rectangle RecordingRectangle { get; set; }

        /// <summary>
        /// Sets the poster image for the story video.
        /// </summary>
        /// <param name="slideBackground">The slide background.</param>
        void SetPosterImage(Bitmap slideBackground);

        /// <summary>
        /// Initializes the location of the story video.
        /// </summary>
        void InitializeLocation();

        /// <summary>
        /// Initializes the story video with the specified slide, recording, and recording rectangle.
        /// </summary>
        /// <param name="slide">The slide to initialize.</param>
        /// <param name="recording">The recording to initialize.</param>
        /// <param name="recordingRectangle">The recording rectangle to initialize.</param>
        void Initialize(ISlideBase slide, IRecording recording, Rectangle recordingRectangle);

        /// <summary>
        /// Records which media-complete triggers point at this video, so they can be kept when the
        /// subframe is rebuilt or reinitialized.
        /// </summary>
        void SaveMediaCompleteTriggerReferences();
    }
}
