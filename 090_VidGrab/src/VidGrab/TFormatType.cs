namespace VidGrab
{
    /// <summary>
    /// Format type. Use it when you need to specify format type for the media source, which is often needed for unknown media types.
    /// </summary>
    public enum TFormatType
    {
        /// <summary>
        /// VIDEOINFO TYPE (Uncompressed video)
        /// </summary>
        ft_VideoInfo,
        /// <summary>
        /// VIDEOINFO2 TYPE (Interlaced video)
        /// </summary>
        ft_VideoInfo2,
        /// <summary>
        /// DVINFO TYPE
        /// </summary>
        ft_DvInfo,
        /// <summary>
        /// MPEG_VIDEO_INFO TYPE
        /// </summary>
        ft_Mpeg1Video,
        /// <summary>
        /// MPEG2_VIDEOINFO TYPE
        /// </summary>
        ft_Mpeg2Video,
        /// <summary>
        /// MPEG_STREAMTYPE_MPEG1_SYSTEM
        /// </summary>
        ft_Mpeg1Stream,
        /// <summary>
        /// MPEG_STREAMTPE_PACKET_PES and MPEG_STREAMTPE_PACKET_PS
        /// </summary>
        ft_Mpeg2Stream,
        /// <summary>
        /// MPEG_STREAMTYPE_MASK
        /// </summary>
        ft_MpegStreamType,
        /// <summary>
        /// MPEG_TYPE
        /// </summary>
        ft_MpegCustom,
        /// <summary>
        /// WAVEFORMATEX TYPE
        /// </summary>
        ft_WaveFormatEx,
        /// <summary>
        /// MPEG1AudioFormat
        /// </summary>
        ft_Mpeg1Audio,
        /// <summary>
        /// MPEG2AudioFormat
        /// </summary>
        ft_Mpeg2Audio,
        /// <summary>
        /// MPEG3AudioFormat
        /// </summary>
        ft_Mpeg3Audio,	
        /// <summary>
        /// Ogg audio format
        /// </summary>
        ft_OGG,	
        /// <summary>
        /// UnknownFormatType
        /// </summary>
        ft_Unknown
    };
}
