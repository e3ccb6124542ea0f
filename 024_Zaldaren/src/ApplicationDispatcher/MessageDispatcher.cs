using System;

namespace Zaldaren.ApplicationDispatcher
{
    /// <summary>
    /// The program's message hub (<see cref="Messages"/>) as a service: what model code dispatches
    /// there reaches the observers that services subscribe here, and the other way round.
    /// </summary>
    internal sealed class MessageDispatcher : IMessageDispatcher
    {
        public void Dispatch<TEvent>(TEvent message) => Messages.Dispatch(message);

        public IObservable<TEvent> GetObservable<TEvent>() => Messages.Observe<TEvent>();

        public IObservable<object> GetObservable(Type messageType) => Messages.Observe(messageType);
    }
}
