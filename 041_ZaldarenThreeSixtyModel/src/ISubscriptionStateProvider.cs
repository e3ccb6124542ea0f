using System;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides access to the current subscription state
  /// </summary>
  public interface ISubscriptionStateProvider
  {
    /// <summary>
    /// Gets the subscription state
    /// </summary>
    /// <returns>The subscription state</returns>
    SubscriptionState State { get; }

    /// <summary>
    /// Indicates that the state has changed
    /// </summary>
    event EventHandler StateChanged;
  }
}
