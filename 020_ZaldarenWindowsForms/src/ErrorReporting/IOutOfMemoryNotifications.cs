using System;

namespace Zaldaren.Windows.Forms.ErrorReporting
{
    /// <summary>
    /// Interface for out of memory notifications.
    /// </summary>
    public interface IOutOfMemoryNotifications
    {
        /// <summary>
        /// Occurs when an out of memory event is provoked.
        /// </summary>
        event EventHandler OutOfMemory;

        /// <summary>
        /// Notifies all observers that an OutOfMemoryException is occurring.
        /// </summary>
        void Notify();
    }
}
