using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Creates and receives popup-style notification bubbles that originate in the broker service for eventual display in CA.
  /// </summary>
  public interface IServiceOriginatedNotifier
  {
    /// <summary>
    /// Optionally raised when a notification has been sent.
    /// </summary>
    /// <remarks>
    /// Clients should be prepared to accept multiple notifier instances in the same process - only handle notifications from the 'correct' instance.
    /// </remarks>
    event EventHandler<EventArgs<string>> OnNotification;

    /// <summary>
    /// Sends a notification described by a string of arguments. Listeners receive notifications
    /// through OnNotification.
    /// </summary>
    Task SendNotificationAsync(string args);

    /// <summary>
    /// Typed, synchronous counterpart of SendNotificationAsync.
    /// </summary>
    void SendNotification(NotificationArgs notificationArgs);
  }
}
