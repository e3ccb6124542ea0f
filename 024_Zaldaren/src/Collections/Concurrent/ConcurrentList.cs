/*
 * Wraps a List<T> behind a ReaderWriterLockSlim and implements IList<T>, so many readers or one
 * writer use it at a time. Lookups, copies and Count take the read lock, and every change takes
 * the write lock. Add and Remove call overridable hooks while still holding the write lock, so
 * subclasses see each change in the order it happened. Enumeration passes the inner list and the
 * lock to a separate enumerator type. Disposing releases the lock.
 */
namespace Zaldaren.Collections.Concurrent
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;

    public class ConcurrentList<T> : DisposableBase, IList<T>
    {
        /// <summary>
        /// Touched only while holding locker.
        /// </summary>
        private readonly List<T> list;
        private readonly ReaderWriterLockSlim locker;

        public ConcurrentList()
        {
            // Recursion is allowed, so a thread holding the write lock, for example inside
            // OnAddComplete, can call members that take the lock again.
            this.locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            this.list = new List<T>();
        }

        public ConcurrentList(int capacity)
        {
            this.locker = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            this.list = new List<T>(capacity);
        }

        public ConcurrentList(IEnumerable<T> items)
        {
            // This constructor uses NoRecursion, so re-entering the lock on the same thread throws
            // LockRecursionException.
            this.locker = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            this.list = new List<T>(items);
        }

        public void Add(T item)
        {
            try
            {
                this.locker.EnterWriteLock();
                this.list.Add(item);
                // Runs inside the write lock, after the item is already in the list.
                this.OnAddComplete(item);
            }
            finally
            {
                this.locker.ExitWriteLock();
            }
        }

        protected virtual void OnAddComplete(T item)
        {
        }

        public void Insert(int index, T item)
        {
            try
            {
                this.locker.EnterWriteLock();
                // Unlike Add, this calls no hook, and neither do RemoveAt, Clear or the indexer
                // setter.
                this.list.Insert(index, item);
            }
            finally
            {
                this.locker.ExitWriteLock();
            }
        }

        public bool Remove(T item)
        {
            try
            {
                this.locker.EnterWriteLock();
                var result = this.list.Remove(item);
                // The hook runs only when an item was removed. List.Remove removes just the first
                // equal item.
                if (result)
                {
                    this.OnRemoveComplete(item);
                }
                return result;
            }
            finally
            {
                this.locker.ExitWriteLock();
            }
        }

        protected virtual void OnRemoveComplete(T item)
        {
        }

        public void RemoveAt(int index)
        {
            try
            {
                this.locker.EnterWriteLock();
                // An out-of-range index throws from the inner list, and the finally block still
                // releases the lock.
                this.list.RemoveAt(index);
            }
            finally
            {
                this.locker.ExitWriteLock();
            }
        }

        public int IndexOf(T item)
        {
            try
            {
                this.locker.EnterReadLock();
                return this.list.IndexOf(item);
            }
            finally
            {
                this.locker.ExitReadLock();
            }
        }

        public void Clear()
        {
            try
            {
                this.locker.EnterWriteLock();
                this.list.Clear();
            }
            finally
            {
                this.locker.ExitWriteLock();
            }
        }

        public bool Contains(T item)
        {
            try
            {
                this.locker.EnterReadLock();
                return this.list.Contains(item);
            }
            finally
            {
                this.locker.ExitReadLock();
            }
        }

        public T[] ToArray()
        {
            try
            {
                this.locker.EnterReadLock();
                // Returns a copy taken under the read lock, so callers can keep using it after the
                // lock is released.
                return this.list.ToArray();
            }
            finally
            {
                this.locker.ExitReadLock();
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            try
            {
                this.locker.EnterReadLock();
                this.list.CopyTo(array, arrayIndex);
            }
            finally
            {
                this.locker.ExitReadLock();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The enumerator receives the inner list and the lock themselves, not a copy.
            return new ConcurrentEnumerator<T>(this.list, this.locker);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new ConcurrentEnumerator<T>(this.list, this.locker);
        }

        public T this[int index]
        {
            get
            {
                try
                {
                    this.locker.EnterReadLock();
                    return this.list[index];
                }
                finally
                {
                    this.locker.ExitReadLock();
                }
            }

            set
            {
                try
                {
                    this.locker.EnterWriteLock();
                    this.list[index] = value;
                }
                finally
                {
                    this.locker.ExitWriteLock();
                }
            }
        }

        public int Count
        {
            get
            {
                try
                {
                    this.locker.EnterReadLock();
                    return this.list.Count;
                }
                finally
                {
                    this.locker.ExitReadLock();
                }
            }
        }

        public bool IsReadOnly => false;

        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
            // Only the lock is disposed here; the list is left as it is.
            this.locker.Dispose();
        }
    }
}
