/*
 * Tracks sign-in state from the session stream and leaves prompting to subclasses. Every session
 * updates IsSignedIn, and when the value flips the abstract OnIsSignedInChanged hook runs;
 * subclasses implement Enforce to decide when to prompt. The same callback logs the service
 * version and, outside debug builds, reports it to analytics together with the product's own
 * version. Dispose stops the session subscription and then dismisses any open prompt.
 */
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Windows.Forms;

namespace Zaldaren.Licensing;

/// <summary>
///   Exposes the base implementation for the subscription enforcement logic.
/// </summary>
public abstract class SubscriptionEnforcerBase : ISubscriptionEnforcer
{
    /// <summary>
    /// Static, so it is shared by all enforcer instances in the process rather than kept per
    /// instance.
    /// </summary>
    private static Version? serviceVersion;

    private readonly IDisposable sessionObservableSubscription;

    protected ISubscriptionEnforcerDialog SubscriptionEnforcerDialog { get; }

    /// <inheritdoc />
    public bool IsSignedIn { get; private set; }

    protected SubscriptionEnforcerBase(IObservable<ISession> sessionObservable,
                                       ISubscriptionEnforcerDialog subscriptionEnforcerDialog,
                                       IProductInformation productInformation,
                                       ILegacyAnalytics analytics,
                                       ILogger logger)
    {
        SubscriptionEnforcerDialog = subscriptionEnforcerDialog;
        // Starting at signed in means a first signed-in session is not a change and fires no hook,
        // while a first signed-out session does.
        IsSignedIn = true;

        var storylineVersion = productInformation.AssemblyVersion;
        sessionObservableSubscription = sessionObservable.Subscribe(newSession =>
                                                                    {
                                                                        // Compared before being overwritten. For example,
                                                                        // when IsSignedIn is true and a SignedOut session
                                                                        // arrives, the change is true and IsSignedIn becomes
                                                                        // false.
                                                                        var didSignInStateChange = IsSignedIn != (newSession.SignInResult == SignInResult.SignedIn);
                                                                        IsSignedIn = newSession.SignInResult == SignInResult.SignedIn;

                                                                        if (newSession.ServiceVersion != null)
                                                                        {
                                                                            // Example: the first session reporting version 2.1
                                                                            // records it. A later 2.2 while still signed in is
                                                                            // ignored, but after signing out and back in with
                                                                            // 2.2 it is recorded and reported again.
                                                                            if (serviceVersion == null || (IsSignedIn && didSignInStateChange && serviceVersion != newSession.ServiceVersion))
                                                                            {
                                                                                serviceVersion = newSession.ServiceVersion;

                                                                                logger.Information("A360 Version: {A360Version}", serviceVersion);
                                                                                if (!BuildConfiguration.IsDebug)
                                                                                {
                                                                                    analytics.Track("product-version-details",
                                                                                                    new Dictionary<string, object>
                                                                                                    {
                                                                                                        { "a360-version-major", serviceVersion.Major },
                                                                                                        { "a360-version-minor", serviceVersion.Minor },
                                                                                                        { "a360-version-build", serviceVersion.Build },
                                                                                                        { "storyline-version-major", storylineVersion.Major },
                                                                                                        { "storyline-version-minor", storylineVersion.Minor },
                                                                                                        { "storyline-version-build", storylineVersion.Build }
                                                                                                    });
                                                                                }
                                                                            }
                                                                        }

                                                                        // The hook runs inside the stream callback on
                                                                        // whichever thread published the session, after the
                                                                        // state and the version have been updated.
                                                                        if (didSignInStateChange)
                                                                        {
                                                                            OnIsSignedInChanged();
                                                                        }
                                                                    });
    }

    /// <inheritdoc />
    public abstract bool Enforce(IWin32Window parentWindow);

    protected abstract void OnIsSignedInChanged();

    /// <inheritdoc />
    public virtual void Dispose()
    {
        // Session updates stop first, so no hook can fire while the prompt is being dismissed.
        this.sessionObservableSubscription.Dispose();
        this.SubscriptionEnforcerDialog.Dismiss();
    }
}
