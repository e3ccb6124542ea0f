using System.Threading;
using System;
using System.Threading.Tasks;
namespace Zaldaren.Design;

/// <summary>Publishes real ProjectView teardown only after a task proves the producer is quiescent.</summary>
internal sealed class ThumbnailWorkTeardown(Task quiescence, Action complete)
{
    /// <summary>
    /// Set to 1 by the first successful Complete; the Interlocked exchange makes the callback run
    /// at most once even under concurrent calls.
    /// </summary>
    private int isCompleted;

    internal Task Quiescence { get; } = quiescence;

    internal void Complete()
    {
        if (!Quiescence.IsCompleted)
            throw new InvalidOperationException("Thumbnail rendering must quiesce before completing teardown.");

        // Throwing before the exchange leaves the flag unset, so a premature call can be retried
        // once quiescence completes.
        if (Interlocked.Exchange(ref this.isCompleted, 1) == 0)
            complete();
    }
}
