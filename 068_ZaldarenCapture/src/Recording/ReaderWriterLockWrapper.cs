using System;
using System.Threading;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// A reader/writer lock taken in a using block: WriteLock enters the write lock and the returned
/// object leaves it when disposed.
/// </summary>
internal sealed class ReaderWriterLockWrapper
{
    private readonly ReaderWriterLockSlim locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

    public IDisposable WriteLock
    {
        get
        {
            locker.EnterWriteLock();
            return new Releaser(locker);
        }
    }

    private sealed class Releaser(ReaderWriterLockSlim locker) : IDisposable
    {
        private ReaderWriterLockSlim? held = locker;

        public void Dispose()
        {
            Interlocked.Exchange(ref held, null)?.ExitWriteLock();
        }
    }
}
