using Zaldaren.Configuration;
using Zaldaren.Licensing.Internal.Subscription;
using Zaldaren.Model.Licensing;
using Zaldaren.ThreeSixty.Model;
using System.Reactive;
using System;

namespace Zaldaren.Licensing;

/// <summary>
///   Factory for the <see cref="Licensor" />.
/// </summary>
public static class Factory
{
    /// <summary>
    ///   Initializes an <see cref="Licensor" /> instance.
    /// </summary>
    /// <param name="subscriptionApplication">
    ///   The <see cref="ISubscriptionApplication" /> subscribing to the <see cref="ISession" /> notifications.
    /// </param>
    /// <param name="sessionObservable">
    ///   The observable that exposes an <see cref="ISession" /> instance to represent the application's
    ///   current authentication state.
    /// </param>
    /// <param name="identification">
    ///   The <see cref="IIdentification" /> instance to update when the authentication state has changed.
    /// </param>
    /// <param name="licenseStateChangedCallback">
    ///   The callback to invoke when the license state has changed.
    /// </param>
    /// <exception cref="InvalidOperationException">
    ///   The licensor is already initialized.
    /// </exception>
    public static void Initialize(ISubscriptionApplication subscriptionApplication, IObservable<ISession> sessionObservable, IIdentification identification, Action licenseStateChangedCallback)
    {
        ((Licensor)Instances.Licensor).Initialize(subscriptionApplication, sessionObservable, identification, licenseStateChangedCallback);
    }

    /// <summary>
    /// Disposes the licensor created by the container. After this the licensor reports not
    /// initialized, so Initialize may run again on it.
    /// </summary>
    public static void Dispose()
    {
        ((Licensor)Instances.Licensor).Dispose();
    }
}
