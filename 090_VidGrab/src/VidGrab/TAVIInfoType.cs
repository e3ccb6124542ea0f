namespace VidGrab
{
    /// <summary>
    /// Available information in an AVI file.
    /// </summary>
    public enum TAVIInfoType
    {
        /// <summary>
        /// Duration in 100 nano seconds unit. Not AM_SEEKING_TimeFormatFrame!
        /// </summary>
        av_Duration,
        /// <summary>
        /// AVI video frame count
        /// </summary>
        av_FrameCount,
        /// <summary>
        /// AVI video width
        /// </summary>
        av_VideoWidth,
        /// <summary>
        /// AVI video height
        /// </summary>
        av_VideoHeight,
        /// <summary>
        /// AVI video frame rate (fps)
        /// </summary>
        av_VideoFrameRateFps,
        /// <summary>
        /// FourCC code of video codec
        /// </summary>
        av_VideoCodec,
        /// <summary>
        /// FourCC code of audio codec
        /// </summary>
        av_AudioCodec,
        /// <summary>
        /// Average bit rate
        /// </summary>
        av_AvgBitRate,
        /// <summary>
        /// Number of audio channels
        /// </summary>
        av_AudioChannels,
        /// <summary>
        /// Sample rate (Hz)
        /// </summary>
        av_AudioSamplesPerSec,
        /// <summary>
        /// Number of bits per audio sample
        /// </summary>
        av_AudioBitsPerSample,
        /// <summary>
        /// File size in KB.
        /// </summary>
        av_FileSizeInKB,
        /// <summary>
        /// Number of audio streams in the source file.
        /// </summary>
        av_AudioStreams               
    };
}
