using System;

namespace Zaldaren
{
    /// <summary>
    /// The process-wide out-of-memory notification: Notify raises OnOutOfMemoryException for every
    /// listener (caches flush themselves, the error reporting warns the user). Listeners subscribe
    /// to the static event or, through the interface, to Instance.
    /// </summary>
    public sealed class OutOfMemoryExceptionNotificationProvider : IOutOfMemoryExceptionNotificationProvider
    {
        public static readonly OutOfMemoryExceptionNotificationProvider Instance = new OutOfMemoryExceptionNotificationProvider();

        private OutOfMemoryExceptionNotificationProvider()
        {
        }

        public static event EventHandler OnOutOfMemoryException;

        event EventHandler IOutOfMemoryExceptionNotificationProvider.OnOutOfMemoryException
        {
            add => OnOutOfMemoryException += value;
            remove => OnOutOfMemoryException -= value;
        }

        /// <summary>Tells every listener that memory ran out.</summary>
        public static void Notify() => OnOutOfMemoryException?.Invoke(Instance, EventArgs.Empty);
    }
}
