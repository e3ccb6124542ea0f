namespace VidGrab
{
    /// <summary>
    /// Specifies IP camera-related user-configurable options.
    /// </summary>
    public enum TIPCameraSetting
    {
        /// <summary>
        /// To specify the time to wait before an IP camera connection is considered unsuccessful.
        /// </summary>
        ips_ConnectionTimeout,
        /// <summary>
        /// To specify the time to wait before an IP camera connection is considered inactive (no more data is being received).
        /// </summary>
        ips_ReceiveTimeout
    };
}
