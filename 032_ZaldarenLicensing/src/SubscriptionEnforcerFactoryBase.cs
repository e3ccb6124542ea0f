/*
 * Builds an enforcer for an application in two steps. It first creates the signed-out prompt
 * dialog from the dependencies it holds, then passes that dialog, the session stream, the product
 * information, the analytics and the logger to the abstract Create that subclasses implement. Each
 * public Create call produces a new dialog and a new enforcer, so enforcers share nothing except
 * these injected dependencies. A subclass only decides which enforcer type wraps the dialog and
 * what extra inputs it receives.
 */
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using Serilog;
using System;

namespace Zaldaren.Licensing;

/// <summary>
///   The base implementation of the <see cref="ISubscriptionEnforcerFactory" /> contract.
/// </summary>
public abstract class SubscriptionEnforcerFactoryBase : ISubscriptionEnforcerFactory
{
    private readonly ISignedOutMessageBoxFactory signedOutMessageBoxFactory;
    private readonly IProductLauncher productLauncher;
    private readonly IMessageBox messageBox;
    private readonly IDispatcher dispatcher;
    private readonly IProductInformation productInformation;
    private readonly ILegacyAnalytics analytics;
    private readonly ILogger logger;
    private readonly ISignInLauncher signInLauncher;

    /// <summary>
    /// Subclass hook that receives the dialog already built for this application and returns the
    /// enforcer that drives it; that enforcer's base Dispose dismisses the dialog.
    /// </summary>
    protected abstract ISubscriptionEnforcer Create(IObservable<ISession> sessionObservable,
                                                    ISubscriptionEnforcerDialog subscriptionEnforcerDialog,
                                                    ISubscriptionApplication subscriptionApplication,
                                                    IProductInformation productInformation,
                                                    ILegacyAnalytics analytics,
                                                    ILogger logger);

    protected SubscriptionEnforcerFactoryBase(ISignedOutMessageBoxFactory signedOutMessageBoxFactory,
                                              IProductLauncher productLauncher,
                                              IMessageBox messageBox,
                                              IDispatcher dispatcher,
                                              IProductInformation productInformation,
                                              ILegacyAnalytics analytics,
                                              ILogger logger,
                                              ISignInLauncher signInLauncher)
    {
        this.signedOutMessageBoxFactory = signedOutMessageBoxFactory;
        this.productLauncher = productLauncher;
        this.messageBox = messageBox;
        this.dispatcher = dispatcher;
        this.productInformation = productInformation;
        this.analytics = analytics;
        this.logger = logger;
        this.signInLauncher = signInLauncher;
    }

    /// <inheritdoc />
    public ISubscriptionEnforcer Create(ISubscriptionApplication subscriptionApplication,
                                        IObservable<ISession> sessionObservable)
    {
        // The dialog takes the application for its product name, button layout and signed-out
        // behaviour, while every other dependency comes from this factory.
        var subscriptionEnforcerDialog = new Internal.Subscription.SubscriptionEnforcerDialog(subscriptionApplication,
                                                                                              this.signedOutMessageBoxFactory,
                                                                                              this.productLauncher,
                                                                                              this.messageBox,
                                                                                              this.dispatcher,
                                                                                              this.analytics,
                                                                                              this.signInLauncher);
        // The application is passed again because the enforcer needs it separately:
        // SubscriptionEnforcer uses it for readiness checks and for parent windows.
        return Create(sessionObservable, subscriptionEnforcerDialog, subscriptionApplication, this.productInformation, this.analytics, this.logger);
    }
}
