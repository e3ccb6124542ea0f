using System;
using System.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.ErrorReporting;
using Zaldaren.Ioc;
using Zaldaren.Model;
using Zaldaren.ProductInstallation;
using Zaldaren.Threading;
using Zaldaren.ThreeSixty.Facade.Internal;
using Zaldaren.ThreeSixty.Facade.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Client;
using Autofac;
using Microsoft.Extensions.Logging;

namespace Zaldaren.ThreeSixty.Facade
{
    /// <summary>
    /// Static (yuck) factory class that provides the only portal into 360.
    /// Exposes useful, top-level factories and services as its public properties.
    /// </summary>
    public static class Factory
    {
        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value>
        ///  <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        public static bool Initialized { get; private set; }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>
        /// The connection.
        /// </value>
        public static IConnection Connection { get; private set; }

        /// <summary>
        /// Gets the character factory.
        /// </summary>
        /// <value>
        /// The character factory.
        /// </value>
        public static ICharacterFactory CharacterFactory { get; private set; }

        /// <summary>
        /// Gets the template factory.
        /// </summary>
        /// <value>
        /// The template factory.
        /// </value>
        public static ITemplateFactory TemplateFactory { get; private set; }

        /// <summary>
        /// Gets the review item factory.
        /// </summary>
        /// <value>
        /// The review item factory.
        /// </value>
        public static IReviewItemFactory ReviewItemFactory { get; private set; }

        /// <summary>
        /// Gets the reach factory.
        /// </summary>
        /// <value>
        /// The reach factory.
        /// </value>
        public static IReachFactory ReachFactory { get; private set; }

        /// <summary>
        /// Gets the product factory.
        /// </summary>
        /// <value>
        /// The product factory.
        /// </value>
        public static IProductFactory ProductFactory { get; private set; }

        /// <summary>
        /// Gets the stock media searcher.
        /// </summary>
        /// <value>
        /// The stock media searcher.
        /// </value>
        public static IStockMediaSearcher StockMediaSearcher { get; private set; }

        /// <summary>
        /// Gets the authenticated pingback protocols supported for sending data back within HTML
        /// </summary>
        /// <value>
        /// The authenticated pingback protocols.
        /// </value>
        public static IAuthenticatedPingback AuthenticatedPingback { get; private set; }

        /// <summary>
        /// Get whether the user who signed in is a trial user.
        /// </summary>
        public static bool IsUserInThreeSixtyTrial { get; private set; }

        /// <summary>
        /// Gets the <see cref="IClientProblemSimulator"/>.
        /// </summary>
        public static IClientProblemSimulator ClientProblemSimulator { get; private set; }

        /// <summary>
        /// Set only by the Autofac module when DesktopServiceConnectionHandler is activated. Until
        /// the container has been built with that module, this is null and Initialize fails inside
        /// its try block.
        /// </summary>
        private static IDesktopServiceConnectionHandler DesktopServiceConnectionHandler { get; set; }

        #endregion

        /// <summary>
        /// Called from the module's activation callback, so a later container build that activates
        /// another handler replaces the one set here.
        /// </summary>
        internal static void InjectAutofacDependency(
            IDesktopServiceConnectionHandler desktopServiceConnectionHandler) =>
            DesktopServiceConnectionHandler = desktopServiceConnectionHandler;

        /// <summary>
        /// Initializes factory by connecting to the 360 desktop app. Call this first thing before
        /// accessing any of the public APIs or properties. Note that initialization might fail if
        /// the user upgrades to a different app context assembly version than we have built
        /// against. In other words, the 360 desktop client is not backwards-compatible.
        /// </summary>
        /// <param name="errorReporter">The error reporter.</param>
        /// <returns>
        /// <para>
        /// <c>true</c> if the initialization succeeds; otherwise, <c>false</c>
        /// </para>
        /// <para>This can return false if there was an error connecting to the 360 desktop app.</para>
        /// </returns>
        public static bool Initialize(IErrorReporter errorReporter)
        {
            // A second call is refused rather than ignored, because repeating the sign-in and
            // shutdown hooks would register duplicate handlers.
            if (Initialized)
                throw new InvalidOperationException("Factory already initialized!");

            // Every failure below becomes a false return with a silent error report, so callers
            // only need to check the result.
            try
            {
                var clientFactory = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IFactory>();

                // On failure the handler has already logged, reported and shown the reason, so
                // this simply returns false and leaves Initialized unset.
                if (!DesktopServiceConnectionHandler.Connect(clientFactory))
                    return false;

                var signIn = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ISignIn>();
                var environmentManager = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<INetworkEnvironmentManager>();

                // Components that need the signed-in session are initialized only after Connect
                // succeeds. An empty registration list is allowed and does nothing.
                foreach (var initializeAfterSignIn in Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IEnumerable<IInitializable<ISignIn>>>())
                    initializeAfterSignIn.Initialize(signIn);

                // Components that depend on the environment manager run after the sign-in
                // initializers. Do not swap these two loops unless the registered initializers are
                // known not to depend on each other.
                foreach (var initializeAfterEnvironmentManager in Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IEnumerable<IInitializable<INetworkEnvironmentManager>>>())
                    initializeAfterEnvironmentManager.Initialize(environmentManager);

                // The trial flag changes only when a SessionChanged event fires, so it stays false
                // until the first session change arrives.
                clientFactory.SignIn.SessionChanged += (sender, args) =>
                                                       IsUserInThreeSixtyTrial = args.Value.SubscriptionState == SubscriptionState.ActiveTrial;

                // Disconnect is hooked to process exit, domain unload and unhandled exceptions, so
                // the service connection is released however the host goes down. One shutdown can
                // raise more than one of these, so Disconnect may run more than once.
                AppDomain.CurrentDomain.ProcessExit += (sender, args) => clientFactory.Disconnect();
                AppDomain.CurrentDomain.DomainUnload += (sender, args) => clientFactory.Disconnect();
                AppDomain.CurrentDomain.UnhandledException += (sender, args) => clientFactory.Disconnect();

                // The public properties are filled only after the hooks are in place, and
                // Initialized is set last, so a true value means every property has been assigned.
                InitializeInstances(clientFactory);

                Initialized = true;
                return true;
            }
            catch (Exception ex)
            {
                // Logged as critical because a false return leaves every public property unset.
                Loggers.ThreeSixtyClient.LogCritical("Failed to initialize 360 client. Exception = {0}", ex);
                // Fire-and-forget, so a slow or failing error report never blocks or throws out of
                // Initialize.
                errorReporter.SendSilentlyAsync(ex).Forget();
                return false;
            }
        }

        /// <summary>
        /// Copies references once. Later changes made on clientFactory are not seen through these
        /// properties.
        /// </summary>
        private static void InitializeInstances(IFactory clientFactory)
        {
            Connection = clientFactory.Connection;
            CharacterFactory = clientFactory.CharacterFactory;
            TemplateFactory = clientFactory.TemplateFactory;
            ReviewItemFactory = clientFactory.ReviewItemFactory;
            ReachFactory = clientFactory.ReachFactory;
            ProductFactory = clientFactory.ProductFactory;
            StockMediaSearcher = clientFactory.StockMediaSearcher;
            AuthenticatedPingback = clientFactory.AuthenticatedPingback;
            ClientProblemSimulator = clientFactory.ClientProblemSimulator;
        }
    }

    /// <summary>
    /// Autofac module to load the 360 facade.
    /// </summary>
    public sealed class Module : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // A single instance is registered, and DesktopServiceConnectionHandler gets it through
            // the interface when the service cannot connect.
            builder.RegisterType<PendingFileRenameOperations>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterModule(new Remoting.Client.Module());

            // Auto-activated when the container is built, which makes sure Factory has its handler
            // before Initialize is called.
            builder.RegisterAutoActivatingSingleton<DesktopServiceConnectionHandler>((args) =>
            {
                Factory.InjectAutofacDependency(args.Instance);
            });
        }
    }
}
