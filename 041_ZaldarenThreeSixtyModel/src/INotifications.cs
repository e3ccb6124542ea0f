using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides access to notifications available for a subscription (via the 360 service)
  /// </summary>
  public interface INotifications
  {
    /// <summary>
    /// Raised when the list of available notifications is updated
    /// </summary>
    /// <remarks>
    /// Includes a JSON-formatted list of notification objects as the event's Contents.
    /// </remarks>
    event EventHandler<EventArgs<string>> Updated;


    /// <summary>
    /// Gets a JSON-formatted list of notifications available from the remote service
    /// </summary>
    Task<string> GetAvailableNotificationsAsync();

    /// <summary>
    /// Marks the provided notification ID as having been shown to the user
    /// </summary>
    /// <param name="notificationId">The notification ID that was shown</param>
    Task MarkShownAsync(string notificationId);
  }
}
