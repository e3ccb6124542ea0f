/*
 * Declares a factory that creates a subscription enforcer from an application and an observable
 * stream of sessions.
 */
using Autofac;
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Licensing
{
    public interface ISubscriptionEnforcerFactory
    {
        ISubscriptionEnforcer Create(ISubscriptionApplication subscriptionApplication, IObservable<ISession> sessionObservable);
    }
}
