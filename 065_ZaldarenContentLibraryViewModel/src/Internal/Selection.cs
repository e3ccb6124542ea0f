/*
 * Holds an ordered, duplicate-free list of selected items behind a lock and raises Updating,
 * Updated and UpdateComplete around each change. Add and Remove change the list while holding
 * SelectionSynchronizationObject, then notify after releasing it. Suspend and Resume keep a
 * nesting count. While that count is above zero, changes are only marked as pending, and the
 * Resume that brings it back to zero raises a single notification. Subclasses decide IsInitialized
 * and IsLocked, and they can empty the list without raising any event.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal abstract class Selection<T> : ISelection<T>
    {
        /// <summary>
        /// Guards suspendCount and the pending flag, and is kept apart from the lock on the list
        /// itself.
        /// </summary>
        private readonly object suspendResumeLock = new object();
        private readonly IList<T> current = new List<T>();
        /// <summary>
        /// Nesting depth: two Suspend calls need two Resume calls before notifications are raised
        /// again.
        /// </summary>
        private int suspendCount;
        /// <summary>
        /// Set when a change happens while suspended, so that Resume knows it owes one deferred
        /// notification.
        /// </summary>
        private bool isNotifyUpdatedPending;

        protected Selection()
        {
            // Exposed to subclasses so they can lock the same object whenever they touch the list.
            SelectionSynchronizationObject = new object();
        }

        public event EventHandler Updated;

        public event EventHandler Updating;

        public event EventHandler UpdateComplete;

        public virtual IEnumerable<T> Current
        {
            get
            {
                lock (SelectionSynchronizationObject)
                {
                    // Returns a copy, so callers can enumerate it while the selection changes.
                    return current.ToList();
                }
            }
        }

        public bool IsEmpty
        {
            get
            {
                lock (SelectionSynchronizationObject)
                {
                    return !current.Any();
                }
            }
        }

        public abstract bool IsInitialized { get; }

        public abstract bool IsLocked { get; }

        protected object SelectionSynchronizationObject { get; }

        private bool Suspended
        {
            get
            {
                lock (suspendResumeLock)
                {
                    return suspendCount > 0;
                }
            }
        }

        private bool IsNotifyUpdatedPending
        {
            get => isNotifyUpdatedPending;
            set
            {
                lock (suspendResumeLock)
                {
                    isNotifyUpdatedPending = value;
                }
            }
        }

        public virtual void Add(T item)
        {
            // Null items are rejected with NotSupportedException.
            if (item == null) throw new NotSupportedException();

            lock (SelectionSynchronizationObject)
            {
                // Adding an item that is already present does nothing and raises no event.
                if (current.Contains(item)) return;
                current.Add(item);
            }

            // Notifies only after the list lock has been released.
            NotifyUpdated();
        }

        public void Remove(T item)
        {
            if (item == null) throw new NotSupportedException();

            lock (SelectionSynchronizationObject)
            {
                // Removing an item that is not present is a silent no-op.
                if (!current.Contains(item)) return;
                current.Remove(item);
            }

            NotifyUpdated();
        }

        public void Set(T item)
        {
            // Clears without an event, so Set raises only the one notification from Add; for
            // example, replacing {a, b} with c fires Updated once.
            ClearSilent();
            Add(item);
        }

        public void Suspend()
        {
            lock (suspendResumeLock)
            {
                ++suspendCount;
            }
        }

        public void Resume()
        {
            lock (suspendResumeLock)
            {
                // A Resume without a matching Suspend throws instead of letting the count go
                // negative.
                if (suspendCount == 0) throw new InvalidOperationException();
                --suspendCount;
                // Only the outermost Resume flushes, and only if something changed meanwhile. For
                // example, Suspend, Suspend, Add, Add, Resume, Resume raises Updated once, on the
                // last Resume.
                if (Suspended || !IsNotifyUpdatedPending) return;
                IsNotifyUpdatedPending = false;
                // Runs while holding suspendResumeLock, which is re-entrant on the same thread, so
                // NotifyUpdated takes it again and the handlers run under it.
                NotifyUpdated();
            }
        }

        /// <summary>
        /// Empties the list with no events; the caller is responsible for any notification.
        /// </summary>
        protected void ClearSilent()
        {
            lock (SelectionSynchronizationObject)
            {
                current.Clear();
            }
        }

        protected void NotifyUpdated()
        {
            lock (suspendResumeLock)
            {
                // While suspended, the change is recorded rather than announced.
                if (Suspended)
                {
                    IsNotifyUpdatedPending = true;
                    return;
                }
            }

            // Events fire in the order Updating, Updated, UpdateComplete, and the finally block
            // still raises UpdateComplete if an Updated handler throws.
            NotifyUpdating();
            try
            {
                OnUpdated(EventArgs.Empty);
            }
            finally
            {
                NotifyUpdateComplete();
            }
        }

        private void OnUpdated(EventArgs eventArgs) => Updated?.Invoke(this, eventArgs);

        private void NotifyUpdating() => OnUpdating(EventArgs.Empty);

        private void OnUpdating(EventArgs eventArgs) => Updating?.Invoke(this, eventArgs);

        private void NotifyUpdateComplete() => OnUpdateComplete(EventArgs.Empty);

        private void OnUpdateComplete(EventArgs eventArgs) => UpdateComplete?.Invoke(this, eventArgs);
    }
}
