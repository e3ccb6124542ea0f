namespace VidGrab
{
    /// <summary>
    /// RGB bitmap format type for captured frame grabber.
    /// </summary>
    public enum TFrameGrabberRGBFormat
    {
        /// <summary>
        /// To specify default RGB format for frame grabbing, that is RGB565 format.
        /// </summary>
        fgf_Default,
        /// <summary>
        /// To specify 32-bit rgb format for frame grabbing
        /// </summary>
        fgf_RGB32,
        /// <summary>
        /// To specify 24-bit rgb format for frame grabbing.
        /// </summary>
        fgf_RGB24,
        /// <summary>
        /// To specify 16-bit 565 rgb format for frame grabbing
        /// </summary>
        fgf_RGB565, 
        /// <summary>
        /// To specify 16-bit 555 rgb format for frame grabbing.
        /// </summary>
        fgf_RGB555, 
        /// <summary>
        /// To specify 8-bit rgb format for frame grabbing.
        /// </summary>
        fgf_RGB8	
    };
}
