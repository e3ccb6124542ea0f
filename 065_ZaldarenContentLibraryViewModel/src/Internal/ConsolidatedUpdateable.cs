/*
 * Subscribes to every child at construction and raises its own Updated, with itself as sender and
 * empty arguments, whenever any child updates. Dispose unsubscribes by enumerating the sequence
 * again, so a lazy sequence must yield the same children each time, or some handlers stay
 * attached. It has no way to make the children update.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class ConsolidatedUpdateable : IUpdateable
    {
        private readonly IEnumerable<IUpdateable> updateables;

        public ConsolidatedUpdateable(IEnumerable<IUpdateable> updateables)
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
            this.NotifyUpdated();
        }

        private void NotifyUpdated()
        {
            this.OnUpdated(EventArgs.Empty);
        }

        private void OnUpdated(EventArgs eventArgs)
        {
            Updated?.Invoke(this, eventArgs);
        }
    }
}
