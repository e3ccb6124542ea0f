/*
 * Base for synchronizers that serialises SynchronizeAsync through a one-slot semaphore. Only one
 * SynchronizeCoreAsync runs per instance at a time, and later callers wait their turn.
 * SynchronizationCompleted fires after every run, whether it succeeded, threw or was cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Threading;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal abstract class Synchronizer : ISynchronizer
{
    protected readonly AsyncSemaphore asyncSemaphore;

    protected Synchronizer() => asyncSemaphore = new AsyncSemaphore(1);

    public async Task SynchronizeAsync(CancellationToken cancellationToken = default)
    {
        await asyncSemaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            await SynchronizeCoreAsync(cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            // The nested finally releases the semaphore even if a completion handler throws;
            // without it, every later call would block.
            try
            {
                NotifySynchronizationCompleted();
            }
            finally
            {
                asyncSemaphore.Release();
            }
        }
    }

    public virtual event EventHandler<EventArgs> SynchronizationCompleted;

    protected void NotifySynchronizationCompleted() => OnSynchronizationCompleted(EventArgs.Empty);

    private void OnSynchronizationCompleted(EventArgs eventArgs)
    {
        SynchronizationCompleted?.Invoke(this, eventArgs);
    }

    protected abstract Task SynchronizeCoreAsync(CancellationToken cancellationToken);
}
