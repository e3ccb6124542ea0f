/*
 * Raises OnNotification with a string payload and sends a string notification.
 * SendNotificationAsync both returns a Task and takes a completion source.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IServiceOriginatedNotifier : IEventSource
    {
        event EventHandler<EventArgs<string>> OnNotification;

        Task SendNotificationAsync(string args, MarshalableCompletionSource marshalableCompletionSource);
    }
}
