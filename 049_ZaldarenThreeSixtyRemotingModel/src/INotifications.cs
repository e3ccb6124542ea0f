/*
 * Returns the available notifications as one string and marks a notification shown by its id.
 * Updated is raised with a string payload.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface INotifications : IEventSource
    {
        event EventHandler<EventArgs<string>> Updated;

        void GetAvailableNotificationsAsync(MarshalableCompletionSource<string> marshalableCompletionSource);

        void MarkShownAsync(string notificationId, MarshalableCompletionSource marshalableCompletionSource);
    }
}
