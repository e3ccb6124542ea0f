using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace Zaldaren.CloudProjects;

/// <summary>Holds an exclusive lock on a file for the duration of an operation on another process.</summary>
internal static class CloudProjectFileLock
{
    /// <summary>
    /// Win32 error codes, which the runtime keeps in the low 16 bits of the exception's HResult.
    /// </summary>
    private const int ErrorSharingViolation = 32;

    private const int ErrorLockViolation = 33;

    private static readonly TimeSpan RetryDelay = TimeSpan.FromMilliseconds(25);

    /// <summary>Takes the lock, if nothing holds it.</summary>
    /// <param name="lockFilePath">The file to lock, which is created if it does not exist.</param>
    /// <returns>The held lock to release with <c>Dispose</c>; otherwise <c>null</c>.</returns>
    /// <exception cref="IOException">Thrown when the lock cannot be taken for a reason other than it being held.</exception>
    public static IDisposable? TryAcquire(string lockFilePath)
    {
        // An empty directory name means the lock file sits in the current directory, and creating
        // that directory is then skipped.
        var directory = Path.GetDirectoryName(lockFilePath);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }
        try
        {
            // Sharing nothing makes the open stream itself the lock; any other open of the file
            // fails until the stream is disposed.
            return new FileStream(lockFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
        }
        catch (IOException exception) when (IsHeldByAnotherOpen(exception))
        {
            // Only sharing and lock violations count as held; any other I/O failure reaches the
            // caller.
            return null;
        }
    }

    /// <summary>Takes the lock, waiting for it to be released if it is held.</summary>
    /// <param name="lockFilePath">The file to lock, which is created if it does not exist.</param>
    /// <param name="timeout">The longest to wait; <see cref="Timeout.InfiniteTimeSpan" /> to wait indefinitely.</param>
    /// <param name="cancellationToken">Stops waiting if cancelled.</param>
    /// <returns>The held lock to release with <c>Dispose</c>; otherwise <c>null</c>.</returns>
    public static async Task<IDisposable?> AcquireAsync(string lockFilePath, TimeSpan timeout,
        CancellationToken cancellationToken)
    {
        // An infinite timeout turns into a deadline that is never reached, so the loop ends only
        // when the lock is taken or the wait is cancelled.
        var deadline = timeout == Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.UtcNow + timeout;
        while (true)
        {
            var stream = TryAcquire(lockFilePath);
            // The lock is always tried once before the deadline is checked, so a zero timeout
            // still makes one attempt.
            if (stream is not null || DateTime.UtcNow >= deadline)
            {
                return stream;
            }
            // Cancellation throws from here rather than returning null.
            await Task.Delay(RetryDelay, cancellationToken).ConfigureAwait(false);
        }
    }

    private static bool IsHeldByAnotherOpen(IOException exception)
    {
        var code = exception.HResult & 0xFFFF;
        return code is ErrorSharingViolation or ErrorLockViolation;
    }
}
