/*
 * Exposes a set of model services to remote clients by wrapping each one in a remoting-side
 * adapter that derives from MarshalByRefObject. The constructor takes the model objects and stores
 * one Lazy per service, so an adapter is built only when its property is first read. Dispose walks
 * the same Lazy fields in a fixed order. For each adapter that was actually built, it disposes the
 * ones that need their own cleanup and then disconnects every one from remoting. The single
 * clientInfo argument is shared by several of the adapters.
 */
using System;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Server.Internal;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// Exists for backwards-compat only
    /// </summary>
    [Obsolete("Exists for backwards-compat only")]
    internal sealed class Factory : MarshalByRefObject, IFactory, IDisposable
    {
        /// <summary>
        /// Always true. A remote caller can only learn from it whether the call itself got through.
        /// </summary>
        public bool IsAlive => true;
        /// <summary>
        /// Reports the version of the process's entry assembly, not of this library. It is null
        /// when there is no entry assembly, because the ?. operator ends the chain instead of
        /// throwing.
        /// </summary>
        public Version ServiceVersion => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version;

        /// <summary>
        /// Each field holds a Lazy around the adapter for one model service, and that adapter is
        /// built at most once, on the first read of .Value. With the default Lazy constructor used
        /// here, concurrent first reads still build only one adapter. If the factory lambda throws,
        /// that exception is cached and rethrown on every later read of the same property.
        /// </summary>
        private readonly Lazy<IDiagnostics> diagnostics;
        private readonly Lazy<IDiagnosticsLogger> diagnosticsLogger;
        private readonly Lazy<IConnection> connection;
        private readonly Lazy<ISignIn> signIn;
        private readonly Lazy<ICharacterFactory> characterFactory;
        private readonly Lazy<ITemplateFactory> templateFactory;
        private readonly Lazy<IReviewItemFactory> reviewItemFactory;
        private readonly Lazy<IReachFactory> reachFactory;
        private readonly Lazy<ITeam> team;
        private readonly Lazy<ITeamSlides> teamSlides;
        private readonly Lazy<ITeamMedia> teamMedia;
        private readonly Lazy<IProductFactory> productFactory;
        private readonly Lazy<IProfileFactory> profileFactory;
        private readonly Lazy<IStockMediaSearcher> stockMediaSearcher;
        private readonly Lazy<ITextToSpeech> textToSpeech;
        private readonly Lazy<INotifications> notifications;
        private readonly Lazy<IAuthenticatedPingback> authenticatedPingback;
        private readonly Lazy<IApiUriConfigurations> apiUriConfigurations;
        private readonly Lazy<INetworkEnvironmentManager> networkEnvironmentManager;
        private readonly Lazy<IServiceProblemSimulator> serviceProblemSimulator;
        private readonly Lazy<IServiceOriginatedNotifier> serviceOriginatedNotifier;

        /// <summary>
        /// Each property forces its Lazy, so the first read from a remote client constructs the
        /// adapter and every later read returns that same instance.
        /// </summary>
        public IDiagnostics Diagnostics => diagnostics.Value;
        public IDiagnosticsLogger DiagnosticsLogger => diagnosticsLogger.Value;
        public IConnection Connection => connection.Value;
        public ISignIn SignIn => signIn.Value;
        public ICharacterFactory CharacterFactory => characterFactory.Value;
        public ITemplateFactory TemplateFactory => templateFactory.Value;
        public IReviewItemFactory ReviewItemFactory => reviewItemFactory.Value;
        public IReachFactory ReachFactory => reachFactory.Value;
        public IProductFactory ProductFactory => productFactory.Value;
        public IProfileFactory ProfileFactory => profileFactory.Value;
        public IStockMediaSearcher StockMediaSearcher => stockMediaSearcher.Value;
        public ITeam Team => team.Value;
        public ITextToSpeech TextToSpeech => textToSpeech.Value;
        public ITeamSlides TeamSlides => teamSlides.Value;
        public ITeamMedia TeamMedia => teamMedia.Value;
        public INotifications Notifications => notifications.Value;
        public IAuthenticatedPingback AuthenticatedPingback => authenticatedPingback.Value;
        public IApiUriConfigurations ApiUriConfigurations => apiUriConfigurations.Value;
        public INetworkEnvironmentManager NetworkEnvironmentManager => networkEnvironmentManager.Value;
        public IServiceProblemSimulator ServiceProblemSimulator => serviceProblemSimulator.Value;
        public IServiceOriginatedNotifier ServiceOriginatedNotifier => serviceOriginatedNotifier.Value;

        public Factory(ThreeSixty.Model.IDiagnostics diagnostics, ThreeSixty.Model.IDiagnosticsLogger diagnosticsLogger, ThreeSixty.Model.IConnection connection, ThreeSixty.Model.ISignIn signIn, ThreeSixty.Model.ICharacterFactory characterFactory, ThreeSixty.Model.ITemplateFactory templateFactory, ThreeSixty.Model.IReviewItemFactory reviewItemFactory, ThreeSixty.Model.IReachFactory reachFactory, ThreeSixty.Model.ITeam team, ThreeSixty.Model.ITeamSlides teamSlides, ThreeSixty.Model.ITeamMedia teamMedia, ThreeSixty.Model.IProductFactory productFactory, ThreeSixty.Model.IProfileFactory profileFactory, ThreeSixty.Model.IStockMediaSearcher stockMediaSearcher, ThreeSixty.Model.ITextToSpeech textToSpeech, ThreeSixty.Model.INotifications notifications, ThreeSixty.Model.IAuthenticatedPingback authenticatedPingback, ThreeSixty.Model.IApiUriConfigurations apiUriConfigurations, ThreeSixty.Model.INetworkEnvironmentManager networkEnvironmentManager, ThreeSixty.Model.IServiceProblemSimulator serviceProblemSimulator, ThreeSixty.Model.IServiceOriginatedNotifier serviceOriginatedNotifier, ThreeSixty.Model.ITranslator translator, ThreeSixty.Model.IClientInfo clientInfo)
        {
            // The parameters share their names with the fields, so the fields are assigned through
            // this. while each lambda captures the parameter, meaning the model object. Each
            // captured model object stays referenced by its closure until the Lazy runs. No
            // adapter is constructed in this constructor.
            this.diagnostics = new Lazy<IDiagnostics>(() => new Diagnostics(diagnostics));
            this.diagnosticsLogger = new Lazy<IDiagnosticsLogger>(() => new DiagnosticsLogger(diagnosticsLogger));
            this.connection = new Lazy<IConnection>(() => new Connection(connection));
            // Sign-in, the character, template, review-item and product factories, notifications,
            // the network environment manager and the service-originated notifier all receive the
            // same clientInfo instance.
            this.signIn = new Lazy<ISignIn>(() => new SignIn(signIn, clientInfo));
            this.characterFactory = new Lazy<ICharacterFactory>(() => new CharacterFactory(characterFactory, clientInfo));
            this.templateFactory = new Lazy<ITemplateFactory>(() => new TemplateFactory(templateFactory, clientInfo));
            this.reviewItemFactory = new Lazy<IReviewItemFactory>(() => new ReviewItemFactory(reviewItemFactory, clientInfo));
            this.reachFactory = new Lazy<IReachFactory>(() => new ReachFactory(reachFactory));
            this.productFactory = new Lazy<IProductFactory>(() => new ProductFactory(productFactory, clientInfo));
            this.profileFactory = new Lazy<IProfileFactory>(() => new ProfileFactory(profileFactory));
            this.stockMediaSearcher = new Lazy<IStockMediaSearcher>(() => new StockMediaSearcher(stockMediaSearcher));
            this.team = new Lazy<ITeam>(() => new Team(team));
            this.teamSlides = new Lazy<ITeamSlides>(() => new TeamSlides(teamSlides));
            this.teamMedia = new Lazy<ITeamMedia>(() => new TeamMedia(teamMedia));
            this.textToSpeech = new Lazy<ITextToSpeech>(() => new TextToSpeech(textToSpeech));
            this.notifications = new Lazy<INotifications>(() => new Notifications(notifications, clientInfo));
            this.authenticatedPingback = new Lazy<IAuthenticatedPingback>(() => new AuthenticatedPingback(authenticatedPingback));
            this.apiUriConfigurations = new Lazy<IApiUriConfigurations>(() => new ApiUriConfigurations(apiUriConfigurations));
            this.networkEnvironmentManager = new Lazy<INetworkEnvironmentManager>(() => new NetworkEnvironmentManager(networkEnvironmentManager, clientInfo));
            this.serviceProblemSimulator = new Lazy<IServiceProblemSimulator>(() => new ServiceProblemSimulator(serviceProblemSimulator));
            this.serviceOriginatedNotifier = new Lazy<IServiceOriginatedNotifier>(() => new ServiceOriginatedNotifier(serviceOriginatedNotifier, clientInfo));
        }

        /// <summary>
        /// Tears down only the adapters whose Lazy reports IsValueCreated, so services no client
        /// ever touched are not built just to be disposed. RemotingServices.Disconnect stops the
        /// remoting channels from delivering further calls to the given object. The cast to
        /// MarshalByRefObject throws InvalidCastException for any adapter that does not derive from
        /// it.
        /// </summary>
        public void Dispose()
        {
            // Reading .Value after IsValueCreated is true returns the existing adapter and never
            // triggers construction.
            if (signIn.IsValueCreated)
            {
                ((SignIn)signIn.Value).Dispose();
                // Each block that has a Dispose call runs it before Disconnect. The Dispose goes
                // through a cast to the concrete adapter type.
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)signIn.Value);
            }

            if (characterFactory.IsValueCreated)
            {
                ((CharacterFactory)characterFactory.Value).Dispose();
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)characterFactory.Value);
            }

            if (templateFactory.IsValueCreated)
            {
                ((TemplateFactory)templateFactory.Value).Dispose();
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)templateFactory.Value);
            }

            if (reviewItemFactory.IsValueCreated)
            {
                ((ReviewItemFactory)reviewItemFactory.Value).Dispose();
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)reviewItemFactory.Value);
            }

            // ReachFactory is only disconnected here, not disposed. Every later block does the
            // same, except the one for the service-originated notifier.
            if (reachFactory.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)reachFactory.Value);
            }

            if (productFactory.IsValueCreated)
            {
                ((ProductFactory)productFactory.Value).Dispose();
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)productFactory.Value);
            }

            if (stockMediaSearcher.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)stockMediaSearcher.Value);
            }

            if (team.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)team.Value);
            }

            if (teamSlides.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)teamSlides.Value);
            }

            if (teamMedia.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)teamMedia.Value);
            }

            if (textToSpeech.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)textToSpeech.Value);
            }

            if (notifications.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)notifications.Value);
            }

            if (authenticatedPingback.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)authenticatedPingback.Value);
            }

            // The profile factory, service problem simulator and service-originated notifier are
            // created lazily above and are torn down here like the others.
            if (profileFactory.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)profileFactory.Value);
            }

            if (serviceProblemSimulator.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)serviceProblemSimulator.Value);
            }

            // This is the only block after product factory that disposes its adapter before
            // disconnecting it.
            if (serviceOriginatedNotifier.IsValueCreated)
            {
                ((ServiceOriginatedNotifier)serviceOriginatedNotifier.Value).Dispose();
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)serviceOriginatedNotifier.Value);
            }

            // Connection, the two diagnostics adapters, the API URI configurations and the network
            // environment manager are disconnected last, after all the other adapters.
            if (connection.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)connection.Value);
            }

            if (diagnostics.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)diagnostics.Value);
            }

            if (diagnosticsLogger.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)diagnosticsLogger.Value);
            }

            if (apiUriConfigurations.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)apiUriConfigurations.Value);
            }

            if (networkEnvironmentManager.IsValueCreated)
            {
                System.Runtime.Remoting.RemotingServices.Disconnect((MarshalByRefObject)networkEnvironmentManager.Value);
            }
        }
    }
}
