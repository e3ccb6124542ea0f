using System;
using System.Threading;

namespace Zaldaren.Threading;

/// <summary>
/// Takes a <see cref="ReaderWriterLockSlim"/> for the length of a <c>using</c> block.
/// </summary>
public static class ReaderWriterLockSlimExtensions
{
    /// <summary>Enters the read lock; disposing the result exits it.</summary>
    public static IDisposable ReadLock(this ReaderWriterLockSlim locker)
    {
        locker.EnterReadLock();
        return new Releaser(locker.ExitReadLock);
    }

    /// <summary>Enters the write lock; disposing the result exits it.</summary>
    public static IDisposable WriteLock(this ReaderWriterLockSlim locker)
    {
        locker.EnterWriteLock();
        return new Releaser(locker.ExitWriteLock);
    }

    private sealed class Releaser : IDisposable
    {
        private Action exit;

        public Releaser(Action exit) => this.exit = exit;

        public void Dispose() => Interlocked.Exchange(ref exit, null)?.Invoke();
    }
}
