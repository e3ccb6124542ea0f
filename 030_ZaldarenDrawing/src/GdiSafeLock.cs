using System;
using System.Threading;

namespace Zaldaren.Drawing
{
    /// <summary>
    /// One process-wide lock for GDI+ work that must not run at the same time as other GDI+ work
    /// (metafile recording, painting that reads shared GDI objects).
    /// </summary>
    public static class GdiSafeLock
    {
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Waits for the lock; disposing the result releases it.
        /// </summary>
        public static IDisposable Enter()
        {
            Monitor.Enter(SyncRoot);
            return new Releaser(true);
        }

        /// <summary>
        /// Waits at most the timeout. Disposing the result releases the lock when it was taken.
        /// </summary>
        public static IDisposable TryEnter(TimeSpan timeout, out bool entered)
        {
            entered = Monitor.TryEnter(SyncRoot, timeout);
            return new Releaser(entered);
        }

        private sealed class Releaser : IDisposable
        {
            private bool held;

            public Releaser(bool held)
            {
                this.held = held;
            }

            public void Dispose()
            {
                if (held)
                {
                    held = false;
                    Monitor.Exit(SyncRoot);
                }
            }
        }
    }
}
