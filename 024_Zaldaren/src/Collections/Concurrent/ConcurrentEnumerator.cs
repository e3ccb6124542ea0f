using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.Collections.Concurrent
{
    /// <summary>
    /// Enumerates a list under its read lock: the lock is taken when the enumerator is created and
    /// released when it is disposed, so writers wait until the enumeration ends.
    /// </summary>
    internal sealed class ConcurrentEnumerator<T> : IEnumerator<T>
    {
        private readonly IEnumerator<T> inner;
        private readonly ReaderWriterLockSlim locker;
        private bool disposed;

        public ConcurrentEnumerator(IEnumerable<T> list, ReaderWriterLockSlim locker)
        {
            this.locker = locker;
            this.locker.EnterReadLock();
            inner = list.GetEnumerator();
        }

        public T Current => inner.Current;

        object IEnumerator.Current => Current;

        public bool MoveNext() => inner.MoveNext();

        public void Reset() => inner.Reset();

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            inner.Dispose();
            locker.ExitReadLock();
        }
    }
}
