namespace VidGrab
{
    /// <summary>
    /// DV compression type.
    /// </summary>
    public enum TDVVideoFormat
    {
        /// <summary>
        /// To specify default DV format which is 'DVSD'
        /// </summary>
        dvf_Default,
        /// <summary>
        /// To specify 'DVSD' DV format
        /// </summary>
        dvf_DVSD,
        /// <summary>
        /// To specify 'DVHD' DV format
        /// </summary>
        dvf_DVHD,
        /// <summary>
        /// To specify 'DVSL' DV format
        /// </summary>
        dvf_DVSL
    };
}
