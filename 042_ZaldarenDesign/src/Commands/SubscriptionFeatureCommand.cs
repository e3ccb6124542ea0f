/*
 * Base for commands tied to a subscription feature. The constructor computes the feature status
 * once. If the container resolves an observable of feature lists, it also subscribes, so that any
 * published list containing this command's feature recomputes the status and updates the command.
 * The subscription is disposed along with the command.
 */
using System;
using System.Collections.Generic;

using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;

using Autofac;

namespace Zaldaren.Design.Commands
{
    public abstract class SubscriptionFeatureCommand : BaseCommand
    {
        public abstract ISubscriptionFeature SubscriptionFeature { get; }

        readonly IDisposable featureSubscription;

        protected SubscriptionFeatureCommand()
        {
            // A derived override runs here before the derived constructor body, so it must not
            // depend on fields that body sets.
            UpdateSubscriptionFeatureStatus();

            if (ContainerFactoryBase.Container.TryResolve(out IObservable<IList<ISubscriptionFeature>> observable))
            {
                featureSubscription = observable.Subscribe(features =>
                {
                    if (features.Contains(SubscriptionFeature))
                    {
                        UpdateSubscriptionFeatureStatus();
                        Update();
                    }
                });
            }
        }

        protected abstract void UpdateSubscriptionFeatureStatus();

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                featureSubscription?.Dispose();
            }
        }
    }
}
