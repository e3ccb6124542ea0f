/*
 * Publishes one remoting factory per client seed. CreateChannel derives a URI from the seed
 * through the configuration, builds a Factory from services shared by all clients plus per-client
 * instances produced by the stored funcs, records it under the seed, and marshals it at that URI.
 * DestroyChannel disconnects, disposes and forgets one factory, and Dispose does this for every
 * seed still recorded. Only clients reporting API major version 1 are supported.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Model;
using IApiUriConfigurations = Zaldaren.ThreeSixty.Model.IApiUriConfigurations;
using IAuthenticatedPingback = Zaldaren.ThreeSixty.Model.IAuthenticatedPingback;
using ICharacterFactory = Zaldaren.ThreeSixty.Model.ICharacterFactory;
using IConnection = Zaldaren.ThreeSixty.Model.IConnection;
using IDiagnostics = Zaldaren.ThreeSixty.Model.IDiagnostics;
using IDiagnosticsLogger = Zaldaren.ThreeSixty.Model.IDiagnosticsLogger;
using INetworkEnvironmentManager = Zaldaren.ThreeSixty.Model.INetworkEnvironmentManager;
using INotifications = Zaldaren.ThreeSixty.Model.INotifications;
using IProductFactory = Zaldaren.ThreeSixty.Model.IProductFactory;
using IProfileFactory = Zaldaren.ThreeSixty.Model.IProfileFactory;
using IReachFactory = Zaldaren.ThreeSixty.Model.IReachFactory;
using ISignIn = Zaldaren.ThreeSixty.Model.ISignIn;
using IStockMediaSearcher = Zaldaren.ThreeSixty.Model.IStockMediaSearcher;
using ITeam = Zaldaren.ThreeSixty.Model.ITeam;
using ITeamMedia = Zaldaren.ThreeSixty.Model.ITeamMedia;
using ITeamSlides = Zaldaren.ThreeSixty.Model.ITeamSlides;
using ITemplateFactory = Zaldaren.ThreeSixty.Model.ITemplateFactory;
using ITextToSpeech = Zaldaren.ThreeSixty.Model.ITextToSpeech;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    [Obsolete("Exists for backwards-compat only")]
    internal sealed class SecureChannelFactory : InfiniteLifetimeMarshalByRefObject, ISecureChannelFactory
    {
        private readonly ISecureChannelFactoryConfiguration secureChannelFactoryConfiguration;
        private readonly IDiagnostics diagnostics;
        private readonly IDiagnosticsLogger diagnosticsLogger;
        private readonly IConnection connection;
        private readonly ISignIn signIn;
        /// <summary>
        /// Each of these funcs is called once per channel with that client's info, so every channel
        /// gets its own instance; the other services are shared by all channels.
        /// </summary>
        private readonly Func<IClientInfo, ICharacterFactory> characterFactoryFunc;
        private readonly Func<IClientInfo, ITemplateFactory> templateFactoryFunc;
        private readonly Func<IClientInfo, ThreeSixty.Model.IReviewItemFactory> reviewItemFactoryFunc;
        private readonly Func<IClientInfo, IReachFactory> reachFactoryFunc;
        private readonly ITeam team;
        private readonly ITeamSlides teamSlides;
        private readonly ITeamMedia teamMedia;
        private readonly Func<IClientInfo, IProductFactory> productFactoryFunc;
        private readonly IProfileFactory profileFactory;
        private readonly IStockMediaSearcher stockMediaSearcher;
        /// <summary>
        /// Maps each client seed to its published factory; it is created as a ConcurrentDictionary
        /// but used through the IDictionary interface.
        /// </summary>
        private readonly IDictionary<string, Factory> factories;
        private readonly ITextToSpeech textToSpeech;
        private readonly INotifications notifications;
        private readonly IAuthenticatedPingback authenticatedPingback;
        private readonly IApiUriConfigurations apiUriConfigurations;
        private readonly INetworkEnvironmentManager networkEnvironmentManager;
        private readonly ThreeSixty.Model.IServiceProblemSimulator serviceProblemSimulator;
        private readonly ThreeSixty.Model.IServiceOriginatedNotifier serviceOriginatedNotifier;
        private readonly ITranslator translator;

        public SecureChannelFactory(
            ISecureChannelFactoryConfiguration secureChannelFactoryConfiguration,
            IDiagnostics diagnostics,
            IDiagnosticsLogger diagnosticsLogger, 
            IConnection connection, 
            ISignIn signIn,
            Func<IClientInfo, ICharacterFactory> characterFactoryFunc, 
            Func<IClientInfo, ITemplateFactory> templateFactoryFunc,
            Func<IClientInfo, ThreeSixty.Model.IReviewItemFactory> reviewItemFactoryFunc,
            Func<IClientInfo, IReachFactory> reachFactoryFunc,
            ITeam team,
            ITeamSlides teamSlides,
            ITeamMedia teamMedia, 
            Func<IClientInfo, IProductFactory> productFactoryFunc,
            IProfileFactory profileFactory,
            IStockMediaSearcher stockMediaSearcher,
            ITextToSpeech textToSpeech,
            INotifications notifications,
            IAuthenticatedPingback authenticatedPingback,
            IApiUriConfigurations apiUriConfigurations,
            INetworkEnvironmentManager networkEnvironmentManager,
            ThreeSixty.Model.IServiceProblemSimulator serviceProblemSimulator,
            ThreeSixty.Model.IServiceOriginatedNotifier serviceOriginatedNotifier,
            ITranslator translator)
        {
            this.secureChannelFactoryConfiguration = secureChannelFactoryConfiguration;
            this.diagnostics = diagnostics;
            this.diagnosticsLogger = diagnosticsLogger;
            this.connection = connection;
            this.signIn = signIn;
            this.characterFactoryFunc = characterFactoryFunc;
            this.templateFactoryFunc = templateFactoryFunc;
            this.reviewItemFactoryFunc = reviewItemFactoryFunc;
            this.reachFactoryFunc = reachFactoryFunc;
            this.team = team;
            this.teamSlides = teamSlides;
            this.teamMedia = teamMedia;
            this.productFactoryFunc = productFactoryFunc;
            this.profileFactory = profileFactory;
            this.stockMediaSearcher = stockMediaSearcher;
            this.textToSpeech = textToSpeech;
            this.notifications = notifications;
            this.authenticatedPingback = authenticatedPingback;
            this.apiUriConfigurations = apiUriConfigurations;
            this.networkEnvironmentManager = networkEnvironmentManager;
            this.serviceProblemSimulator = serviceProblemSimulator;
            this.serviceOriginatedNotifier = serviceOriginatedNotifier;
            this.translator = translator;
            factories = new ConcurrentDictionary<string, Factory>();
        }

        public void CreateChannel(string seed, IClientInfo clientInfo)
        {
            var path = secureChannelFactoryConfiguration.CalculateFactoryUri(seed);
            // Any other major version, such as an ApiVersion of 2.0, reaches the
            // NotImplementedException below and no factory is created.
            if (clientInfo.ApiVersion.Major == 1)
            {
                var factory = new Factory(diagnostics, diagnosticsLogger, connection, signIn, characterFactoryFunc(clientInfo), templateFactoryFunc(clientInfo), reviewItemFactoryFunc(clientInfo), reachFactoryFunc(clientInfo), team, teamSlides, teamMedia, productFactoryFunc(clientInfo), profileFactory, stockMediaSearcher, textToSpeech, notifications, authenticatedPingback, apiUriConfigurations, networkEnvironmentManager, serviceProblemSimulator, serviceOriginatedNotifier, translator, clientInfo);

                // Recorded before marshaling. Through the IDictionary interface, Add throws
                // ArgumentException when the seed already exists, and that factory is then not
                // published.
                factories.Add(seed, factory);

                // The simulator is optional; when it is present, it is told about the new client
                // and its factory before the factory becomes reachable remotely.
                serviceProblemSimulator?.NotifyClientConnected(clientInfo, factory);

                // Publishes the factory at the path computed from the seed, so clients can reach
                // it by that URI.
                System.Runtime.Remoting.RemotingServices.Marshal(factory, path);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public void Dispose()
        {
            // The keys are copied with ToList because DestroyChannel removes entries from the
            // dictionary while the loop runs.
            foreach (var seed in factories.Keys.ToList())
            {
                DestroyChannel(seed);
            }
        }

        public void DestroyChannel(string seed)
        {
            // An unknown or already destroyed seed is ignored, so destroying the same seed twice
            // does nothing.
            if (!factories.ContainsKey(seed))
            {
                return;
            }

            // Disconnected first so remote clients can no longer reach the factory, then disposed,
            // then removed from the map.
            System.Runtime.Remoting.RemotingServices.Disconnect(factories[seed]);

            factories[seed].Dispose();
            factories.Remove(seed);
        }
    }
}
