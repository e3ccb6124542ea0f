namespace VidGrab
{
    /// <summary>
    /// DV compression standard.
    /// </summary>
    public enum TDVVideoStandard
    {
        /// <summary>
        /// To specify default DV standard which is 'NTSC'
        /// </summary>
        dvs_Default,
        /// <summary>
        /// To specify 'PAL' DV standard.
        /// </summary>
        dvs_PAL,
        /// <summary>
        /// To specify 'NTSC' DV standard.
        /// </summary>
        dvs_NTSC
    };
}
