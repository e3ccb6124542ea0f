/*
 * Raises OnNotification with a string payload, either the string as given or a NotificationArgs
 * serialized to camel-case JSON. It runs synchronously on the caller's thread, and nothing happens
 * when there are no subscribers.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ServiceOriginatedNotifier : IServiceOriginatedNotifier
    {
        public event EventHandler<EventArgs<string>> OnNotification;

        public Task SendNotificationAsync(string args)
        {
            OnNotification?.Invoke(this, new EventArgs<string>(args));
            return Task.CompletedTask;
        }

        public void SendNotification(NotificationArgs notificationArgs)
        {
            var serializer = new Zaldaren.IO.CamelCaseJsonConvertSerializer();
            OnNotification?.Invoke(this, new EventArgs<string>(serializer.Serialize(notificationArgs)));
        }
    }
}
