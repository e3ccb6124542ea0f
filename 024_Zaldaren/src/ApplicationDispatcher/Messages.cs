using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Zaldaren.ApplicationDispatcher
{
    /// <summary>
    /// The program's message hub: a dispatched message reaches every current observer of its type,
    /// on the dispatching thread.
    /// </summary>
    public static class Messages
    {
        private static readonly ISubject<object> Hub = Subject.Synchronize(new Subject<object>());

        public static void Dispatch<TEvent>(TEvent message) => Hub.OnNext(message);

        public static IObservable<TEvent> Observe<TEvent>() => Hub.OfType<TEvent>();

        /// <summary>Messages of type <typeparamref name="TEvent"/>, observed on the program's current (UI) scheduler.</summary>
        public static IObservable<TEvent> ObserveOnCurrent<TEvent>() => Zaldaren.Reactive.ObservableExtensions.ObserveOnCurrentScheduler(Observe<TEvent>());

        /// <summary>Messages of any of <paramref name="messageTypes"/> (or of types derived from them).</summary>
        public static IObservable<object> Observe(params Type[] messageTypes) =>
            Hub.Where(message => messageTypes.Any(type => type.IsInstanceOfType(message)));
    }
}
