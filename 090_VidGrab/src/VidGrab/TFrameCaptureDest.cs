namespace VidGrab
{
    /// <summary>
    /// Frame capture destination. If you want to capture video as bitmap (system resource allocation is needed), specify fc_TBitmap as the destination type. It allows to save the video display as .bmp or .jpg file formats in the file system, and copying to the clipboard for immediate usage in other applications.
    /// </summary>
    public enum TFrameCaptureDest
    {
        /// <summary>
        /// To specify frame capture as a bitmap. You may write it to clipboard. This method requires system resource.
        /// </summary>
        fc_TBitmap, 
        /// <summary>
        /// To specify frame capture as a windows bitmap file.
        /// </summary>
        fc_BmpFile,
        /// <summary>
        /// To specify frame capture as a JPEG file.
        /// </summary>
        fc_JpegFile,
        /// <summary>
        /// Frame capture as bitmap, but this time you specify clipboard as the destination.
        /// </summary>
        fc_Clipboard
    };
}
