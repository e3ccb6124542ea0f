namespace Zaldaren.Configuration.Subscriptions
{
  /// <summary>
  /// Provides information about a subscription channel
  /// </summary>
  public interface ISubscriptionChannelInformation
  {
    /// <summary>
    /// Identifies the raw channel id - which is set for retail channels
    /// 
    /// Note: this returns an empty string if not set.
    /// </summary>
    string RawChannelId { get; }

    /// <summary>
    /// The subscription's channel id
    /// </summary>
    string ChannelId { get; }

    /// <summary>
    /// Combines the provided target url with the channel id if set
    /// </summary>
    string AppendChannelIdIfSet(string existingText);
  }
}
