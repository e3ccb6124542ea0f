/*
 * Supplies the concrete enforcer that the licensor uses. The base class builds the prompt dialog
 * from its own dependencies, and this subclass adds the two activity-count streams, which it keeps
 * for its lifetime and passes to every enforcer it creates. Because the module registers it as a
 * single instance, all enforcers subscribe to the same streams. The enforcer also gets the
 * application so it can check readiness and find parent windows.
 */
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;
using Zaldaren.Windows.Forms.Metro;
using Serilog;
using System;

namespace Zaldaren.Licensing.Internal.Subscription;

/// <summary>
///   Exposes a concrete implementation of the <see cref="SubscriptionEnforcerFactoryBase" />.
/// </summary>
internal sealed class SubscriptionEnforcerFactory : SubscriptionEnforcerFactoryBase
{
    /// <summary>
    /// Shared by every enforcer created here; each enforcer subscribes separately and disposes only
    /// its own subscriptions.
    /// </summary>
    private readonly IObservable<ActiveCommandCount> whenActiveCommandCountChanged;
    private readonly IObservable<ActiveDialogCount> whenActiveDialogCountChanged;

    public SubscriptionEnforcerFactory(ISignedOutMessageBoxFactory signedOutMessageBoxFactory,
                                       IProductLauncher productLauncher,
                                       IMessageBox messageBox,
                                       IDispatcher dispatcher,
                                       IObservable<ActiveCommandCount> whenActiveCommandCountChanged,
                                       IObservable<ActiveDialogCount> whenActiveDialogCountChanged,
                                       IProductInformation productInformation,
                                       ILegacyAnalytics analytics,
                                       ILogger logger,
                                       ISignInLauncher signInLauncher)
        : base(signedOutMessageBoxFactory, productLauncher, messageBox, dispatcher, productInformation, analytics, logger, signInLauncher)
    {
        this.whenActiveCommandCountChanged = whenActiveCommandCountChanged;
        this.whenActiveDialogCountChanged = whenActiveDialogCountChanged;
    }

    /// <inheritdoc />
    protected override ISubscriptionEnforcer Create(IObservable<ISession> sessionObservable, ISubscriptionEnforcerDialog subscriptionEnforcerDialog, ISubscriptionApplication subscriptionApplication, IProductInformation productInformation, ILegacyAnalytics analytics, ILogger logger)
    {
        // The logger is scoped to the enforcer type, so entries written by the enforcer and its
        // base class carry that type as their source context.
        return new SubscriptionEnforcer(sessionObservable,
                                        subscriptionEnforcerDialog,
                                        subscriptionApplication,
                                        this.whenActiveCommandCountChanged,
                                        this.whenActiveDialogCountChanged,
                                        productInformation,
                                        analytics,
                                        logger.ForContext<SubscriptionEnforcer>());
    }
}
