/*
 * Merges product change notifications across nested scopes. Each instance snapshots a product's
 * state and failed operation when created, and a static per-product counter, guarded by a
 * per-product lock, tracks how many instances are open. Only disposing the last open instance
 * dispatches a ProductUpdated message, carrying that instance's snapshot.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using static Zaldaren.ThreeSixty.Common.Deployment.ProductMessages;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class StateOrFailedOperationChangedNotification : IDisposable
    {
        /// <summary>
        /// Count of open instances per product; an entry exists only while at least one instance
        /// for that product is undisposed.
        /// </summary>
        private static readonly IDictionary<IInstallableProduct, int> ProductToNotificationInstanceCount = new ConcurrentDictionary<IInstallableProduct, int>();
        /// <summary>
        /// One lock object per product, added through TryAdd so that concurrent constructors end up
        /// sharing the same lock.
        /// </summary>
        private static readonly ConcurrentDictionary<IInstallableProduct, object> ProductLocks = new ConcurrentDictionary<IInstallableProduct, object>();
        private readonly IInstallableProduct product;
        private readonly IMessageDispatcher messageDispatcher;
        private readonly ProductState previousState;
        private readonly ProductOperation previousFailedOperation;

        public static StateOrFailedOperationChangedNotification Get(IInstallableProduct product, IMessageDispatcher messageDispatcher)
        {
            return new StateOrFailedOperationChangedNotification(product, messageDispatcher);
        }

        private StateOrFailedOperationChangedNotification(IInstallableProduct product, IMessageDispatcher messageDispatcher)
        {
            this.product = product;
            this.messageDispatcher = messageDispatcher;
            previousState = product.State;
            previousFailedOperation = product.FailedOperation;
            _ = ProductLocks.TryAdd(product, new object());
            IncrementCount();
        }

        public void Dispose()
        {
            // Example: two nested scopes raise the count to 2. The inner Dispose drops it to 1 and
            // returns without a message. The outer Dispose drops it to 0, removes the entry and
            // dispatches.
            lock (ProductLocks[product])
            {
                ProductToNotificationInstanceCount[product]--;
                if (ProductToNotificationInstanceCount[product] != 0)
                    return;
                _ = ProductToNotificationInstanceCount.Remove(product);
            }

            // The dispatch runs outside the lock, so message handling does not happen while the
            // product's lock is held.
            NotifyStateOrFailedOperationChanged();
        }

        private void IncrementCount()
        {
            lock (ProductLocks[product])
            {
                if (ProductToNotificationInstanceCount.ContainsKey(product))
                {
                    ProductToNotificationInstanceCount[product]++;
                    return;
                }

                ProductToNotificationInstanceCount[product] = 1;
            }
        }

        private void NotifyStateOrFailedOperationChanged()
        {
            messageDispatcher.Dispatch(new ProductUpdated(product, previousState, previousFailedOperation));
        }
    }
}
