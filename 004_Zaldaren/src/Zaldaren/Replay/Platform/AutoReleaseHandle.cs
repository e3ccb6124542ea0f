using System;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// Owns a queued frame for the length of a using block (C++/CLI's auto_handle): get() hands it
    /// out, Dispose disposes it; a null frame is allowed.
    /// </summary>
    internal sealed class AutoReleaseHandle : IDisposable
    {
        private QueuedFrame frame;

        public AutoReleaseHandle(QueuedFrame frame)
        {
            this.frame = frame;
        }

        public QueuedFrame get()
        {
            return this.frame;
        }

        public void Dispose()
        {
            QueuedFrame owned = this.frame;
            this.frame = null;
            owned?.Dispose();
        }
    }
}
