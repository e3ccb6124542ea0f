namespace VidGrab
{
    /// <summary>
    /// Frame grabber source type.
    /// </summary>
    public enum TFrameGrabber
    {
        /// <summary>
        /// Capture frames from both preview stream and capture stream. It may cause jitter or dropped frame occurence, especially in the aspect of capture stream. Make sure you firstly set same resolution for both video steram or unexpected result may occur (for example, some monitor may go off or video window starts shivering).
        /// </summary>
        fg_BothStreams,
        /// <summary>
        /// Frame grabber is only attached to Preview pin on the video device. Recommended in most cases since many of the video capture devices have 30 FPS ceiling. If both frame grabber and capture steram are attached, the frame rate may drop to half (15 FPS).
        /// </summary>
        fg_PreviewStream,
        /// <summary>
        /// Frame grabber is only attached to Capture pin on the Video device. It is somewhat high CPU consuming way to capture frames but this method work for some video devices which are yet to provide preview stream. 
        /// </summary>
        fg_CaptureStream,
        /// <summary>
        /// No frame grabber attached to the Video player.
        /// </summary>
        fg_Disabled
    };
}
