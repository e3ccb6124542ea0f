namespace VidGrab
{
    /// <summary>
    /// Specifies pixel as a 32 bit numeric value in a specified format
    /// </summary>
    public struct TColor32 {
        /// <summary>
        /// Internal, so callers outside the assembly can pass the value around but cannot read or
        /// set it.
        /// </summary>
        internal int Value; 
    };
}
