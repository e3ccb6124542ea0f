/*
 * Registers the remoting client's services in an Autofac container and refuses to load unless the
 * host is .NET Framework or Windows. Most services are singletons, and several are auto-activated
 * so they are built together with the container. A long list of model interfaces is each bound to
 * a JSON RPC proxy, which the single RpcClient creates the first time that interface is resolved.
 * When ClientFactoryCreator is activated, it is copied into Instances, so code without container
 * access can create factories once the container is built.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AssetUnwatermark;
using Zaldaren.ThreeSixty.Model.SharedLabs;
using Zaldaren.ThreeSixty.Remoting.Client.Internal;
using Zaldaren.ThreeSixty.Remoting.Client.Json;
using Autofac;
using Microsoft.Extensions.Logging;
using System;
using static Zaldaren.Diagnostics.Loggers;
using static Zaldaren.Ioc.ContainerBuilderExtensions;
using static Zaldaren.Configuration.MigrationHelpers;
using Zaldaren.Ioc;
using JsonModel = Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.ThreeSixty.Remoting.Client
{
    /// <summary>
    ///     Zaldaren 360 remoting client module.
    /// </summary>
    public sealed class Module : Autofac.Module
    {
        /// <summary>
        ///     Load
        /// </summary>
        /// <param name="builder">Builder to load into.</param>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // The check runs while the module loads, so an unsupported host fails during container
            // setup, before any registration is added.
            if (!IsFrameworkOrWindows())
                throw new PlatformNotSupportedException();

            builder.RegisterSingletonAsImplementedInterfaces<Remoting.Model.RemotingService>();
            // AutoActivate makes Autofac construct these singletons when the container is built
            // rather than on first resolve.
            builder.RegisterType<SubscriptionFeatureService>().AsImplementedInterfaces().SingleInstance().AutoActivate();
            builder.RegisterType<NovaCreditStatusService>().AsImplementedInterfaces().SingleInstance().AutoActivate();
            builder.RegisterType<CreditPurchaserService>().AsImplementedInterfaces().SingleInstance().AutoActivate();
            builder.RegisterType<LocalizationBillingDecisionService>().AsImplementedInterfaces().SingleInstance().AutoActivate();
            builder.RegisterSingletonAsImplementedInterfaces<NetworkEnvironmentObservable>();
            builder.RegisterSingletonAsImplementedInterfaces<ServiceToggles>();
            builder.RegisterSingletonAsImplementedInterfaces<SessionObservable>();
            builder.RegisterSingletonAsImplementedInterfaces<SharedLabsService>();
            builder.RegisterType<LaunchDarklySessionDataUpdater>().SingleInstance().AutoActivate();

            // No lifetime is given, so each resolve of Internal.Factory or its interfaces yields a
            // new instance.
            builder.RegisterType<Internal.Factory>().AsSelf().AsImplementedInterfaces();
            // The activation callback writes the created singleton into the static Instances
            // property, which is what makes Instances.CreateFactory usable.
            builder.RegisterAutoActivatingSingleton<ClientFactoryCreator>(args => Instances.ClientFactoryCreator = args.Instance);
            builder.RegisterType<Remoting.Model.AssemblyResolver>().SingleInstance().AutoActivate();

            // Its IServiceProblemSimulator dependency is the JSON RPC proxy registered below;
            // Autofac resolves it lazily, so the order of these registrations does not matter.
            builder.RegisterType<ClientProblemSimulator>().AsImplementedInterfaces().SingleInstance();

            // RpcClient is also registered as its own type because RegisterJsonRpcType resolves
            // the concrete class to obtain proxies.
            builder.RegisterType<RpcClient>().AsSelf().AsImplementedInterfaces().SingleInstance();
            // Each line binds one remote interface to an RPC proxy, so a new remote interface
            // needs a line of its own here.
            RegisterJsonRpcType<ITranslator>(builder);
            RegisterJsonRpcType<IReviewTranslations>(builder);
            RegisterJsonRpcType<IAiConnect>(builder);
            RegisterJsonRpcType<ICloudProjectSync>(builder);
            RegisterJsonRpcType<IAssetLibraryUnwatermark>(builder);
            RegisterJsonRpcType<IOrca>(builder);
            RegisterJsonRpcType<IGrowth>(builder);
            RegisterJsonRpcType<INovaCreditStatusClient>(builder);
            RegisterJsonRpcType<ISharedLabsClient>(builder);
            RegisterJsonRpcType<ILocalizationBillingDecisionClient>(builder);
            RegisterJsonRpcType<ITeam>(builder);
            RegisterJsonRpcType<ITeamSlides>(builder);
            RegisterJsonRpcType<IStockMediaSearcher>(builder);
            RegisterJsonRpcType<ITextToSpeech>(builder);
            RegisterJsonRpcType<INotifications>(builder);
            RegisterJsonRpcType<IDeploymentManager>(builder);
            RegisterJsonRpcType<IAuthenticatedPingback>(builder);
            RegisterJsonRpcType<IApiUriConfigurations>(builder);
            RegisterJsonRpcType<INetworkEnvironmentManager>(builder);
            RegisterJsonRpcType<IServiceProblemSimulator>(builder);
            RegisterJsonRpcType<IServiceOriginatedNotifier>(builder);
            RegisterJsonRpcType<IReachPublisher>(builder);
            RegisterJsonRpcType<IReviewItemPublisher>(builder);
            RegisterJsonRpcType<IConnection>(builder);
            RegisterJsonRpcType<IDiagnosticsLogger>(builder);
            RegisterJsonRpcType<IPublishTrackingClient>(builder);
            RegisterJsonRpcType<ILiftFileUploader>(builder);
            RegisterJsonRpcType<JsonModel.IAdminService>(builder);

            // These are resolvable only through the interfaces they implement; RpcRenderer can
            // also be resolved as its concrete type.
            builder.RegisterType<RpcReviewItemFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcReachFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcProductFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcTemplateFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcIllustratedCharacterFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcPhotographicCharacterFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcRenderer>().AsSelf().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcCharacterFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcSignIn>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcDiagnostics>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RpcProfileFactory>().AsImplementedInterfaces().SingleInstance();
        }

        /// <summary>
        /// Registers TInterface as a singleton produced by the lambda, which runs at most once per
        /// container and only if something resolves the interface.
        /// </summary>
        private static void RegisterJsonRpcType<TInterface>(ContainerBuilder builder)
        {
            builder
                .Register(context =>
                {
                    // This check is repeated because the lambda runs at resolve time, long after
                    // Load has returned.
                    if (!IsFrameworkOrWindows())
                        throw new PlatformNotSupportedException();

                    // The message is logged once per interface, on first resolution.
                    ThreeSixtyClient.LogInformation("Registering JSON RPC implementation of {0}", typeof(TInterface));
                    return context.Resolve<RpcClient>().GetRpcImplementation<TInterface>();
                })
                .As<TInterface>()
                .SingleInstance();
        }

        /// <summary>
        /// Wraps a delegate so that CreateFactory can produce an IFactory on every call without the
        /// caller touching the container.
        /// </summary>
        internal sealed class ClientFactoryCreator
        {
            private readonly Factory clientFactoryFactory;

            public ClientFactoryCreator(Factory clientFactoryFactory)
            {
                this.clientFactoryFactory = clientFactoryFactory;
            }

            /// <summary>
            /// Inside this class, the name Factory means this delegate, not the Internal.Factory
            /// class that Load registers.
            /// </summary>
            internal delegate Zaldaren.ThreeSixty.Model.IFactory Factory();

            public Zaldaren.ThreeSixty.Model.IFactory CreateFactory()
            {
                return clientFactoryFactory();
            }
        }
    }
}
