namespace VidGrab
{
    /// <summary>
    /// Deinterlacing mode for encoding ASF/WMV files. The different modes cover the wide range of required scenarios you can ever expect for deinterlacing. 
    /// </summary>
    public enum TASFDeinterlaceMode
    {
        /// <summary>
        /// No deinterlacing.
        /// </summary>
        adm_NotInterlaced,
        /// <summary>
        /// Standard deinterlacing.
        /// </summary>
        adm_DeinterlaceNormal,
        /// <summary>
        /// Standard deinterlacing where the video size gets half only in horizontal dimension.
        /// </summary>
        adm_DeinterlaceHalfSize,
        /// <summary>
        /// Frame rate doubling deinterlacing where the video size gets half in horizontal dimension and frame rate is doubled using interpolation.
        /// </summary>
        adm_DeinterlaceHalfSizeDoubleRate,
        /// <summary>
        /// Deinterlaing where the video size gets half in both dimensions. Inverse telecine is sufficient for this case.
        /// </summary>
        adm_DeinterlaceInverseTelecine,
        /// <summary>
        /// Standard deinterlacing where the video size gets half in only 1 dimension and frame rate is doubled using interpolation.
        /// </summary>
        adm_DeinterlaceVerticalHalfSizeDoubleRate,
    };
}
