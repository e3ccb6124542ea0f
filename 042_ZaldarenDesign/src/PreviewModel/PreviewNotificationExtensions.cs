using System;
using System.Reactive.Linq;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Design.PreviewModel;

/// <summary>
/// Subscriptions to the notifications of a preview frame's player: each notification is its name
/// and its parameters as a JSON array.
/// </summary>
internal static class PreviewNotificationExtensions
{
    /// <summary>
    /// Calls the handler with the parameters (a JSON array; empty when none are given) of every
    /// notification of that name; disposing the result ends the subscription.
    /// </summary>
    public static IDisposable CreateSubscription(this IObservable<Tuple<string, string>> notifications, string notificationName, Action<object> handler)
    {
        return notifications
            .Where(notification => string.Equals(notification?.Item1, notificationName, StringComparison.Ordinal))
            .Subscribe(notification => handler(string.IsNullOrWhiteSpace(notification.Item2) ? new JArray() : JArray.Parse(notification.Item2)));
    }
}
