/*
 * Adapts the licensing contract to sign-in based subscription enforcement. Activation, purchase,
 * update and EULA members are fixed constants or no-ops, while validation and enforcement are
 * handed to a subscription enforcer built during Initialize. Initialize must run exactly once
 * before Validate, ValidateSilently or Enforce, which throw otherwise. It first subscribes to the
 * session stream to refresh identification and the team-admin flag, then builds the enforcer from
 * the same stream. Dispose releases the enforcer and the session subscription.
 */
using Zaldaren.Configuration;
using Zaldaren.Model.Licensing;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Reactive;
using System.Windows.Forms;

namespace Zaldaren.Licensing.Internal.Subscription;

/// <summary>
///   <see cref="ILicensor" />.
/// </summary>
internal sealed class Licensor : ILicensor, IDisposable
{
    /// <summary>
    /// Kept only so Dispose can end the session subscription; unlike SubscriptionEnforcer it is not
    /// cleared afterwards.
    /// </summary>
    private IDisposable? sessionObservableSubscription;
    private readonly ISubscriptionEnforcerFactory subscriptionEnforcerFactory;

    /// <summary>
    /// Null until Initialize runs; IsInitialized tests nothing else, so clearing it in Dispose
    /// makes the licensor report uninitialized again.
    /// </summary>
    internal ISubscriptionEnforcer? SubscriptionEnforcer { get; private set; }

    /// <inheritdoc />
    public bool IsInitialized => SubscriptionEnforcer != null;

    /// <inheritdoc />
    public bool CanActivate => false;

    /// <inheritdoc />
    public bool CanPurchase => false;

    /// <inheritdoc />
    public bool CanCheckForUpdates => false;

    /// <inheritdoc />
    public Zaldaren.Model.Licensing.LicenseState LicenseState => LicenseState.Licensed;

    /// <summary>
    /// Copied from each session the stream publishes; it keeps the default false until the first
    /// session arrives.
    /// </summary>
    public bool IsTeamAdmin { get; private set; }

    public Licensor(ISubscriptionEnforcerFactory subscriptionEnforcerFactory)
    {
        this.subscriptionEnforcerFactory = subscriptionEnforcerFactory;
    }

    public void Dispose()
    {
        if (SubscriptionEnforcer != null)
        {
            this.SubscriptionEnforcer.Dispose();
            // With the enforcer cleared, later Validate, ValidateSilently or Enforce calls throw
            // instead of reaching a disposed enforcer.
            this.SubscriptionEnforcer = null;
        }

        this.sessionObservableSubscription?.Dispose();
    }

    /// <inheritdoc />
    public bool Validate(IWin32Window parentWindow, ILicensee licensee)
    {
        // May show the signed-out prompt; the result is whether the user is signed in afterwards.
        // The licensee argument is not used.
        return EnforceSubscription(parentWindow);
    }

    /// <inheritdoc />
    public bool ValidateSilently(ILicensee licensee)
    {
        if (!IsInitialized) throw new InvalidOperationException("Licensor has not been initialized!");

        // Reads the enforcer's current sign-in state without showing any prompt.
        return SubscriptionEnforcer!.IsSignedIn;
    }

    /// <inheritdoc />
    public void Enforce(IWin32Window parentWindow, ILicensee licensee)
    {
        EnforceSubscription(parentWindow);
    }

    /// <inheritdoc />
    public void Activate(IWin32Window parentWindow, ILicensee licensee)
    {
        // No-op
    }

    /// <inheritdoc />
    public void Deactivate(IWin32Window parentWindow, ILicensee licensee)
    {
        // No-op
    }

    /// <inheritdoc />
    public void Register(IWin32Window parentWindow)
    {
        // No-op
    }

    /// <inheritdoc />
    public bool CheckForUpdates(IWin32Window parentWindow,
                                ILicensee licensee,
                                bool forceCheckNow)
    {
        // No update check is performed, so this always reports that none was made.
        return false;
    }

    public void AcceptEula(IWin32Window parentWindow)
    {
        // No-op    
    }

    public bool Activate(ILicensee licensee,
                         string serialNumber)
    {
        // Reports success without looking at the serial number.
        return true;
    }

    public void Deactivate(ILicensee licensee)
    {
        // No-op    
    }

    internal void Initialize(ISubscriptionApplication subscriptionApplication,
                             IObservable<ISession> sessionObservable,
                             IIdentification identification,
                             Action licenseStateChangedCallback)
    {
        if (IsInitialized) throw new InvalidOperationException("Licensor already initialized!");

        // The callback runs for every published session, not only on changes, so
        // licenseStateChangedCallback fires for each one after the identity fields and the admin
        // flag have been updated.
        this.sessionObservableSubscription = sessionObservable.Subscribe(session =>
                                                                         {
                                                                             identification.Update(session.EmailAddress,
                                                                                                   session.UserId,
                                                                                                   session.MachineId,
                                                                                                   session.SubscriptionId,
                                                                                                   session.SubscriptionRegion.ToString());

                                                                             this.IsTeamAdmin = session.IsTeamAdmin;

                                                                             licenseStateChangedCallback();
                                                                         });

        // The enforcer receives the same stream and subscribes to it separately to track sign-in
        // state on its own.
        this.SubscriptionEnforcer = this.subscriptionEnforcerFactory.Create(subscriptionApplication, sessionObservable);
    }

    private bool EnforceSubscription(IWin32Window parentWindow)
    {
        if (!IsInitialized) throw new InvalidOperationException("Licensor has not been initialized!");

        return this.SubscriptionEnforcer!.Enforce(parentWindow);
    }
}
