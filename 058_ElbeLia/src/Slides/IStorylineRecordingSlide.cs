using Zaldaren.Capture.Recording;
using ElbeLia.Capture.Interfaces;
using ElbeLia.SubFrame;
using System.Drawing;
using System;

namespace ElbeLia.Slides
{
    /// <summary>
    /// Represents a recording slide in Zaldaren Storyline.
    /// </summary>
    public interface IStorylineRecordingSlide : IStorylineZoomPanSlideBase
    {
        /// <summary>
        /// Gets the recording associated with this recording slide.
        /// </summary>
        IRecording Recording { get; }

        /// <summary>
        /// Gets the GUID of the recording.
        /// </summary>
        Guid RecordingGuid { get; }

        /// <summary>
        /// Gets the scale percent of the background.
        /// </summary>
        SizeF BackgroundScalePercent { get; }

        /// <summary>
        /// Gets the background picture shape of the recording slide.
        /// </summary>
        IBackgroundPictureShape BackgroundPicture { get; }

        /// <summary>
        /// Returns the services for the action container associated with the slide.
        /// </summary>
        /// <returns>An instance of IActionContainer that represents the action container for the slide.</returns>
        IActionContainer GetActionContainer();
    }
}
