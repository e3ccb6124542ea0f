using System;
using System.Linq;
using System.Reactive.Linq;

namespace Zaldaren.ApplicationDispatcher
{
    public static class MessageDispatcherExtensions
    {
        /// <summary>
        /// The dispatcher's messages of any of <paramref name="messageTypes"/>, merged into one stream.
        /// </summary>
        public static IObservable<object> Observe(this IMessageDispatcher dispatcher, params Type[] messageTypes) =>
            messageTypes.Select(dispatcher.GetObservable).Merge();
    }
}
