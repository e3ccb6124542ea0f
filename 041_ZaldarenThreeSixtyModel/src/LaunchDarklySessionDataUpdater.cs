using System;
using System.Reactive.Disposables;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Updates LaunchDarkly session data based on changes to the logged in user.
/// </summary>
public sealed class LaunchDarklySessionDataUpdater : IDisposable
{
    /// <summary>
    /// Holds both subscriptions so that one Dispose call stops network and session updates
    /// together.
    /// </summary>
    private readonly IDisposable disposables;

    /// <summary>
    /// Initializes a new instance of the <see cref="LaunchDarklySessionDataUpdater" /> class.
    /// </summary>
    /// <param name="sessionObservable">
    /// An observable representing the current session.
    /// </param>
    /// <param name="networkObservable"> Observable for the current network environment. </param>
    /// <param name="launchDarkly"> The feature flag registry to keep up to date. </param>
    public LaunchDarklySessionDataUpdater(IObservable<ISession                >                sessionObservable,
                                          IObservable<INetworkEnvironment     >                networkObservable,
                                          ILaunchDarklyFeatureFlagRegistry                     launchDarkly)
    {
        // Each network change starts an update without awaiting it (Forget), so updates may
        // overlap and finish out of order. Failures are not seen by this subscription.
        disposables = new CompositeDisposable(networkObservable.Subscribe(networkEnvironment =>
                                                                              launchDarkly.UpdateNetworkSettingsAsync(networkEnvironment).Forget()),
                                              sessionObservable.Subscribe(session =>
                                              {
                                                  // A signed-out session clears the data instead of
                                                  // pushing stale user and subscription values.
                                                  if (session.SignInResult.IsSignedIn)
                                                  {
                                                      // The region is sent in its human-readable string
                                                      // form alongside the user and subscription IDs.
                                                      launchDarkly.UpdateSessionDataAsync(session.UserId,
                                                                                          session.SubscriptionId,
                                                                                          session.SubscriptionRegion
                                                                                                 .ToHumanReadableString())
                                                                  .Forget();
                                                  }
                                                  else
                                                  {
                                                      // Clearing also runs on every signed-out session
                                                      // emission, including repeated ones.
                                                      launchDarkly.ClearSessionDataAsync().Forget();
                                                  }
                                              }));
    }

    /// <inheritdoc />
    public void Dispose() => disposables.Dispose();
}
