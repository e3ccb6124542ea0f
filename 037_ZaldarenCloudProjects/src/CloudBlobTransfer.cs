using System.IO;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace Zaldaren.CloudProjects;

/// <summary>Shared bounded-concurrency and presigned-URL-expiry guards for blob transfer loops.</summary>
internal static class CloudBlobTransfer
{
    /// <summary>
    /// How many blob uploads/downloads run at once.
    /// </summary>
    private const int MaxConcurrentBlobTransfers = 4;

    /// <summary>
    /// How close to its expiry a presigned URL may be before it is treated as expired, so a transfer doesn't
    /// start on a URL that lapses before the request lands.
    /// </summary>
    private static readonly TimeSpan PresignedUrlExpiryMargin = TimeSpan.FromMinutes(1);

    /// <summary>
    /// <see langword="true"/> if <paramref name="expiresAt"/> falls inside the expiry margin - close
    /// enough that a transfer starting now may land after expiry even though `DateTimeOffset.UtcNow`
    /// hasn't quite reached it yet.
    /// </summary>
    public static bool IsNearExpiry(DateTimeOffset expiresAt)
    {
        // A default expiry means none is known, and such a URL is never treated as near expiry. A
        // URL expiring 30 seconds from now counts as near expiry under the one-minute margin.
        return expiresAt != default && DateTimeOffset.UtcNow + PresignedUrlExpiryMargin >= expiresAt;
    }

    /// <summary>
    /// Runs <paramref name="transferOneAsync"/> over <paramref name="items"/> with at most
    /// <see cref="MaxConcurrentBlobTransfers"/> running at once.
    /// </summary>
    public static async Task RunBoundedAsync<T>(
        IReadOnlyList<T> items,
        Func<T, Task> transferOneAsync,
        CancellationToken cancellationToken)
    {
        using var semaphore = new SemaphoreSlim(MaxConcurrentBlobTransfers, MaxConcurrentBlobTransfers);
        // A task is started for every item up front, and each waits for one of four slots. If a
        // task fails, WhenAll still waits for the rest before rethrowing.
        await Task.WhenAll(items.Select(async item =>
        {
            // The wait sits outside the try, so a wait cancelled before taking a slot never
            // releases one.
            await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                await transferOneAsync(item).ConfigureAwait(false);
            }
            finally
            {
                semaphore.Release();
            }
        })).ConfigureAwait(false);
    }
}
