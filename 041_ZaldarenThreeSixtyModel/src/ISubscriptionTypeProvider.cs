namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides access to the Subscription Type for the current user
  /// </summary>
  public interface ISubscriptionTypeProvider
  {
    /// <summary>
    /// Gets the Subscription type
    /// </summary>
    /// <returns>The Subscription type</returns>
    SubscriptionType Type { get; }
  }
}
