using System;

namespace VidGrab
{
    /// <summary>
    /// Generic event args
    /// </summary>
    public class TOnEventNotificationEventArgs : EventArgs
    {
        /// <summary>
        /// The sender of the event.
        /// </summary>
        public int sender;
    }
}
