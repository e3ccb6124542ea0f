/*
 * Scoped notification that dispatches one ProductUpdated message per product once the last of
 * possibly nested instances is disposed. Each instance snapshots the product's state and failed
 * operation when created; a static per-product counter, guarded by a per-product lock object,
 * tracks how many instances are still undisposed. Dispose decrements the count, and only the
 * instance that brings it to zero dispatches, using its own snapshot, which need not be the
 * earliest one taken.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.ThreeSixty.Model;
using JetBrains.Annotations;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
	using Zaldaren.Configuration;
	using Zaldaren.Configuration.Subscriptions;

	public sealed class StateOrFailedOperationChangedNotification : IDisposable
	{
		/// <summary>
		/// Per-product count of undisposed instances; an entry exists only while the count is above
		/// zero.
		/// </summary>
		static readonly IDictionary<IInstallableProduct, int> ProductToNotificationInstanceCount = new ConcurrentDictionary<IInstallableProduct, int>();
		static readonly ConcurrentDictionary<IInstallableProduct, object> ProductLocks = new ConcurrentDictionary<IInstallableProduct, object>();

		readonly IInstallableProduct product;
		readonly IMessageDispatcher messageDispatcher;
		readonly ProductState previousState;
		readonly ProductOperation previousFailedOperation;

		[NotNull]
		public static StateOrFailedOperationChangedNotification Get([NotNull] IInstallableProduct product, [NotNull] IMessageDispatcher messageDispatcher)
		{
			return new StateOrFailedOperationChangedNotification(product, messageDispatcher);
		}

		StateOrFailedOperationChangedNotification([NotNull] IInstallableProduct product, [NotNull] IMessageDispatcher messageDispatcher)
		{
			this.product = product;
			this.messageDispatcher = messageDispatcher;

			this.previousState = product.State;
			this.previousFailedOperation = product.FailedOperation;

			// TryAdd keeps the first lock object registered for a product, so every instance for
			// that product locks on the same object; lock entries are never removed.
			ProductLocks.TryAdd(product, new object());

			this.IncrementCount();
		}

		public void Dispose()
		{
			lock (ProductLocks[this.product])
			{
				ProductToNotificationInstanceCount[this.product]--;

				if (ProductToNotificationInstanceCount[this.product] != 0)
				{
					return;
				}

				ProductToNotificationInstanceCount.Remove(this.product);
			}

			// Dispatch runs outside the lock, after the count entry has been removed.
			this.NotifyStateOrFailedOperationChanged();
		}

		void IncrementCount()
		{
			lock (ProductLocks[this.product])
			{
				if (ProductToNotificationInstanceCount.ContainsKey(this.product))
				{
					ProductToNotificationInstanceCount[this.product]++;
				}
				else
				{
					ProductToNotificationInstanceCount[this.product] = 1;
				}
			}
		}

		void NotifyStateOrFailedOperationChanged()
		{
			this.messageDispatcher.Dispatch(new ProductMessages.ProductUpdated(this.product, this.previousState, this.previousFailedOperation));
		}
	}
}
