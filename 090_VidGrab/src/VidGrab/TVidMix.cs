namespace VidGrab
{
    /// <summary>
    /// Mixing video adjustment scenario.
    /// </summary>
    public enum TVidMix
    {
        /// <summary>
        /// Panel mixing.
        /// </summary>
        vx_Panel,
        /// <summary>
        /// Overlap mixing.
        /// </summary>
        vx_PIP
    };
}
