using System;
using System.Threading;

namespace ElbeLia.CloudManager
{
    /// <summary>
    /// Bounds how long a save may sit without reporting any progress - not how long it may take
    /// overall. Progress is proof of life, and reporting some re-arms the timer.
    /// </summary>
    internal sealed class StagingStallTimer : IProgress<long>, IDisposable
    {
        private readonly TimeSpan timeout;
        private readonly CancellationTokenSource source;
        private readonly Lock gate = new Lock();
        private bool isDisposed;

        public CancellationToken Token => source.Token;

        public StagingStallTimer(TimeSpan timeout)
        {
            this.timeout = timeout;
            // The token starts counting immediately, so a save that never reports progress is
            // cancelled after one timeout.
            source = new CancellationTokenSource(timeout);
        }

        public void Dispose()
        {
            // Dispose and Report share the lock, so CancelAfter is never called on a disposed
            // source.
            lock (gate)
            {
                isDisposed = true;
                source.Dispose();
            }
        }

        public void Report(long value)
        {
            lock (gate)
            {
                // Progress may still be reported after the save has finished.
                if (!isDisposed)
                {
                    source.CancelAfter(timeout);
                }
            }
        }
    }
}
