/*
 * Adds observable subscriptions to dispatching, keyed either by a generic event type or by a
 * runtime Type that yields plain objects.
 */
using System;

namespace Zaldaren.ApplicationDispatcher
{
    public interface IMessageDispatcher : IModelEventDispatcher
    {
        IObservable<TEvent> GetObservable<TEvent>();
        IObservable<object> GetObservable(Type messageType);
    }
}
