using System;

namespace VidGrab
{
    /// <summary>
    /// Type of log entries. You can specify what types of log you want to receive or ask.
    /// </summary>
    public enum TLogType
    {
        /// <summary>
        /// Log for Application events
        /// </summary>
        lt_Application,
        /// <summary>
        /// Log for Security events
        /// </summary>
        lt_Security,
        /// <summary>
        /// Log for System events
        /// </summary>
        lt_System
    };
}
