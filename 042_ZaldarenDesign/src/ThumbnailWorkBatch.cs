using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Design
{
    /// <summary>
    /// Tracks related thumbnail work and enforces that stale work cannot publish after cancellation.
    /// </summary>
    internal sealed class ThumbnailWorkBatch
    {
        private readonly object syncRoot = new object();
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private readonly TaskCompletionSource<object> quiescenceSource = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
        private bool isCanceled;
        private bool isCanceling;
        private int outstandingWorkCount;

        /// <summary>
        /// Gets the token observed by child tasks.
        /// </summary>
        internal CancellationToken CancellationToken => cancellationTokenSource.Token;

        /// <summary>
        /// Gets a task that completes after cancellation and all registered work has completed.
        /// </summary>
        internal Task Quiescence => quiescenceSource.Task;

        /// <summary>
        /// Registers outstanding thumbnail work.
        /// </summary>
        internal void AddWork()
        {
            lock (syncRoot)
            {
                if (isCanceled)
                {
                    throw new System.InvalidOperationException("Cannot add thumbnail work to a canceled batch.");
                }

                outstandingWorkCount++;
            }
        }

        /// <summary>
        /// Requests cancellation and completes quiescence only after active callbacks finish.
        /// </summary>
        internal void Cancel()
        {
            lock (syncRoot)
            {
                if (isCanceled)
                {
                    return;
                }

                // isCanceling holds back quiescence while token callbacks run outside the lock, so
                // Quiescence cannot complete with a callback still running.
                isCanceled = true;
                isCanceling = true;
            }

            try
            {
                // Cancelled outside the lock because the registered callbacks take work-item locks
                // and may call back into this batch.
                cancellationTokenSource.Cancel();
            }
            finally
            {
                lock (syncRoot)
                {
                    isCanceling = false;
                    CompleteQuiescenceIfReady();
                }
            }
        }

        /// <summary>
        /// Marks a work item complete.
        /// </summary>
        internal void CompleteWork()
        {
            lock (syncRoot)
            {
                // Every AddWork must be matched by exactly one CompleteWork; an extra call pushes
                // the count below zero and quiescence never fires.
                outstandingWorkCount--;
                CompleteQuiescenceIfReady();
            }
        }

        /// <summary>
        /// Determines whether work is still allowed to start.
        /// </summary>
        internal bool TryBeginRendering()
        {
            lock (syncRoot)
            {
                return !isCanceled;
            }
        }

        /// <summary>
        /// Publishes through <paramref name="publish"/> only while the batch remains current.
        /// </summary>
        internal bool TryPublish(System.Action publish)
        {
            // The check and the publish are not atomic: a cancel that lands after the check still
            // lets this publish go ahead, and the work item's own cancel flag has to catch that
            // case.
            lock (syncRoot)
            {
                if (isCanceled)
                {
                    return false;
                }
            }

            publish();
            return true;
        }

        private void CompleteQuiescenceIfReady()
        {
            if (isCanceled && !isCanceling && outstandingWorkCount == 0)
            {
                // The token source is disposed here, so CancellationToken must not be read or
                // registered against after quiescence.
                cancellationTokenSource.Dispose();
                quiescenceSource.TrySetResult(null);
            }
        }
    }
}
