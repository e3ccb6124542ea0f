/*
 * Subscribes to every child at construction and re-raises each child's Updated as its own, with
 * itself as sender and the child's event arguments. NotifyUpdated asks every child to notify, and
 * their events come back through the handler. Dispose unsubscribes by enumerating the sequence
 * again, so it must yield the same children every time.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class ConsolidatedNotifyUpdated : INotifyUpdated, System.IDisposable
    {
        private readonly IEnumerable<INotifyUpdated> updateables;

        public ConsolidatedNotifyUpdated(IEnumerable<INotifyUpdated> updateables)
        {
            this.updateables = updateables;
            this.RegisterForEvents();
        }

        public event EventHandler Updated;

        public void Dispose()
        {
            UnregisterForEvents();
        }

        private void RegisterForEvents()
        {
            foreach (var updateable in updateables)
            {
                updateable.Updated += this.UpdateableOnUpdated;
            }
        }

        private void UnregisterForEvents()
        {
            foreach (var updateable in updateables)
            {
                updateable.Updated -= UpdateableOnUpdated;
            }
        }

        private void UpdateableOnUpdated(object sender, EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }

        public void NotifyUpdated()
        {
            foreach (var updateable in updateables)
            {
                updateable.NotifyUpdated();
            }
        }
    }
}
