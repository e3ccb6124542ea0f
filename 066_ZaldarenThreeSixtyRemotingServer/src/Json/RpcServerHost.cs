/*
 * Hosts a per-user RPC server on a named pipe that exposes a fixed set of shared service objects,
 * plus objects built for each connecting client. The constructor records singleton instances and
 * per-client factories, each paired with target options that prefix wire names with the registered
 * interface's type name. StartAsync runs an endless accept loop. Each accepted pipe gets its own
 * JsonRpc session, using a length-prefixed MessagePack handler, and every singleton is attached to
 * it at once. Per-client targets are attached only after the client calls ConfigureFactoriesAsync
 * with its ClientInfo, and any of them that are disposable are disposed when that session ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.AssetUnwatermark;
using Zaldaren.ThreeSixty.Model.SharedLabs;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Autofac.Core;
using Nerdbank.Streams;
using Serilog;
using StreamJsonRpc;
using IApiUriConfigurations = Zaldaren.ThreeSixty.Model.IApiUriConfigurations;
using IAuthenticatedPingback = Zaldaren.ThreeSixty.Model.IAuthenticatedPingback;
using IConnection = Zaldaren.ThreeSixty.Model.IConnection;
using IDiagnosticsLogger = Zaldaren.ThreeSixty.Model.IDiagnosticsLogger;
using INetworkEnvironmentManager = Zaldaren.ThreeSixty.Model.INetworkEnvironmentManager;
using INotifications = Zaldaren.ThreeSixty.Model.INotifications;
using IProfileFactory = Zaldaren.ThreeSixty.Model.IProfileFactory;
using IReachPublisher = Zaldaren.ThreeSixty.Model.IReachPublisher;
using IReviewItemPublisher = Zaldaren.ThreeSixty.Model.IReviewItemPublisher;
using IServiceOriginatedNotifier = Zaldaren.ThreeSixty.Model.IServiceOriginatedNotifier;
using IServiceProblemSimulator = Zaldaren.ThreeSixty.Model.IServiceProblemSimulator;
using ISignIn = Zaldaren.ThreeSixty.Model.ISignIn;
using IStockMediaSearcher = Zaldaren.ThreeSixty.Model.IStockMediaSearcher;
using ITeam = Zaldaren.ThreeSixty.Model.ITeam;
using ITeamSlides = Zaldaren.ThreeSixty.Model.ITeamSlides;
using ITextToSpeech = Zaldaren.ThreeSixty.Model.ITextToSpeech;

namespace Zaldaren.ThreeSixty.Remoting.Server.Json;

/// <summary>
/// The host for the per-user JSON-RPC server
/// </summary>
public class RpcServerHost {    
    private readonly IErrorReporter errorReporter;
    private readonly IJsonRpcConfiguration jsonRpcConfiguration;
    private readonly ILogger logger;
    /// <summary>
    /// Shared by every connection: each new session attaches all of these same objects, so one
    /// instance serves all connected clients at once.
    /// </summary>
    private readonly List<(object instance, JsonRpcTargetOptions jsonRpcTargetOptions)> instances = new();
    /// <summary>
    /// Factories are stored unevaluated and run once per connection, inside
    /// ClientDependentRegistrationHandler.ConfigureFactoriesAsync, after the client has identified
    /// itself.
    /// </summary>
    private readonly List<(Func<ClientInfo, object> instanceFunc, JsonRpcTargetOptions jsonRpcTargetOptions)> perClientInstances = new();
    /// <summary>
    /// Lets the character, renderer, photographic and illustrated interfaces resolved for equal
    /// ClientInfo values share one RpcCharacterFactoryHelper instead of building four.
    /// </summary>
    private readonly ConcurrentDictionary<ClientInfo, RpcCharacterFactoryHelper> rpcCharacterFactoryHelpers = new();

    /// <summary>
    /// Constructs a new instance
    /// </summary>
    public RpcServerHost(
        IServiceOriginatedNotifier notifier,
        IErrorReporter errorReporter,
        IProfileFactory profileFactory,
        IDiagnosticsLogger diagnosticsLogger,
        ISignIn signIn,
        ITeam team,
        IJsonRpcConfigurationFactory jsonRpcConfigurationFactory,
        ILogger logger,
        ITextToSpeech textToSpeech,
        IDeploymentManager deploymentManager,
        IAuthenticatedPingback authenticatedPingback,
        IApiUriConfigurations apiUriConfigurations,
        INetworkEnvironmentManager networkEnvironmentManager,
        IServiceProblemSimulator serviceProblemSimulator,
        IStockMediaSearcher stockMediaSearcher,
        ITranslator translator,
        IAiConnect aiConnect,
        IAssetLibraryUnwatermark assetLibraryUnwatermark,
        IPublishTrackingClient publishTrackingClient,
        IOrca orca,
        INovaCreditStatusClient novaCreditStatusClient,
        ISharedLabsClient sharedLabsClient,
        ILocalizationBillingDecisionClient localizationBillingDecisionClient,
        IReviewTranslations reviewTranslations,
        IGrowth growth,
        IConnection connection,
        IRpcDiagnosticsHelper rpcDiagnosticsHelper,
        INotifications notifications,
        ITeamSlides teamSlides,
        ILiftFileUploader liftFileUploader,
        Func<IClientInfo, IReachPublisher> reachPublisherFactory,
        Func<Product, IReviewItemPublisher> reviewPublisherFactory,
        Func<IClientInfo, IRpcReviewItemHelper> reviewItemHelperFactory,
        Func<IClientInfo, IRpcTemplateFactoryHelper> rpcTemplateFactory,
        Func<IClientInfo, IRpcProductFactoryHelper> rpcProductFactory,
        Func<IClientInfo, RpcCharacterFactoryHelper> rpcCharacterFactory,
        IAdminService adminService,
        ICloudProjectSync cloudProjectSync
        ) {
        this.errorReporter = errorReporter;
        this.logger = logger;
        // Created once, so every connection uses the same pipe name and serializer options.
        jsonRpcConfiguration = jsonRpcConfigurationFactory.Create();
        
        // Register singleton services
        Register<IServiceOriginatedNotifier>(notifier);
        // The type argument, not the instance's type, sets the wire prefix, so clients call these
        // methods under IRpcProfileFactoryHelper's full name even though a wrapper is registered.
        Register<IRpcProfileFactoryHelper>(new RpcProfileFactoryHelper(profileFactory));
        Register<IDiagnosticsLogger>(diagnosticsLogger);
        Register<IRpcSignInHelper>(new RpcSignInHelper(signIn));
        Register<ITeam>(team);
        Register<ITeamSlides>(teamSlides);
        Register<ILiftFileUploader>(liftFileUploader);
        Register<ITextToSpeech>(textToSpeech);
        Register<IDeploymentManager>(deploymentManager);
        Register<IAuthenticatedPingback>(authenticatedPingback);
        Register<IApiUriConfigurations>(apiUriConfigurations);
        Register<INetworkEnvironmentManager>(networkEnvironmentManager);
        // With the feature unavailable, the simulator is never attached, so no connection has a
        // target for its methods.
        if (Features.DiagnosticInternalTools.IsAvailable(false)) {
            Register<IServiceProblemSimulator>(serviceProblemSimulator);
            logger.Debug("Registered IServiceProblemSimulator for diagnostic tools");
        }
        Register<IStockMediaSearcher>(stockMediaSearcher);
        Register<ITranslator>(translator);
        Register<IAiConnect>(aiConnect);
        Register<IAssetLibraryUnwatermark>(assetLibraryUnwatermark);
        Register<IPublishTrackingClient>(publishTrackingClient);
        Register<IOrca>(orca);
        Register<INovaCreditStatusClient>(novaCreditStatusClient);
        Register<ISharedLabsClient>(sharedLabsClient);
        Register<ILocalizationBillingDecisionClient>(localizationBillingDecisionClient);
        Register<IReviewTranslations>(reviewTranslations);
        Register<IGrowth>(growth);
        Register<IConnection>(connection);
        Register<IRpcDiagnosticsHelper>(rpcDiagnosticsHelper);
        Register<IAdminService>(adminService);
        // The clients' cloud project proxies (ICloudProjectSync) are served here.
        Register<ICloudProjectSync>(cloudProjectSync);
        Register<INotifications>(notifications);

        // Register per-client instance resolvers
        RegisterPerClientInstanceResolver<IReachPublisher>(reachPublisherFactory);
        // Only the client's Product chooses the review publisher; the rest of ClientInfo is not
        // passed on.
        RegisterPerClientInstanceResolver<IReviewItemPublisher>(info => reviewPublisherFactory(info.Product));
        RegisterPerClientInstanceResolver<IRpcReviewItemHelper>(reviewItemHelperFactory);
        RegisterPerClientInstanceResolver<IRpcProductFactoryHelper>(rpcProductFactory);
        RegisterPerClientInstanceResolver<IRpcTemplateFactoryHelper>(rpcTemplateFactory);
        // GetOrAdd builds the helper on first use for this ClientInfo and returns the cached one
        // afterwards.
        RegisterPerClientInstanceResolver<IRpcCharacterFactoryHelper>(info =>
            rpcCharacterFactoryHelpers.GetOrAdd(info, rpcCharacterFactory));
        // The forwarder exposes only IRpcRendererHelper's members of the shared helper under the
        // renderer prefix. Registering the helper itself would publish every public method of its
        // concrete type under that prefix.
        RegisterPerClientInstanceResolver<IRpcRendererHelper>(
            info => new RendererForwarder(rpcCharacterFactoryHelpers.GetOrAdd(info, rpcCharacterFactory)));
        RegisterPerClientInstanceResolver<IRpcPhotographicCharacterFactoryHelper>(
            info => new PhotographicForwarder(rpcCharacterFactoryHelpers.GetOrAdd(info, rpcCharacterFactory)));
        RegisterPerClientInstanceResolver<IRpcIllustratedCharacterFactoryHelper>(
            info => new IllustratedForwarder(rpcCharacterFactoryHelpers.GetOrAdd(info, rpcCharacterFactory)));

        // With the diagnostic feature off this logs 28 singleton services, and 29 with it on,
        // alongside 8 per-client factories.
        logger.Information("RpcServerHost initialization complete with {TotalServices} services and {PerClientServices} per-client factories",
            instances.Count, perClientInstances.Count);
    }
    /// <summary>
    /// Start the service, returns a task for tracking completion
    /// </summary>
    public async Task StartAsync() {
        logger.Information("Starting RpcServerHost named pipe server");
        // The awaited loop never ends on its own, so the returned task stays incomplete for as
        // long as the server runs; nothing here offers cancellation.
        await NamedPipeServerAsync().ConfigureAwait(false);
    }
    /// <summary>
    /// Register an instance to respond to calls on <typeparamref name="T"/> 
    /// </summary>
    public void Register<T>(object instance) {
        // Nothing checks that instance implements T; the public methods of the instance's type are
        // exposed under T's prefix. A null instance throws at the log call below, before anything
        // is added.
        var serviceInterfaceName = typeof(T).Name;
        logger.Debug("Registering singleton service {ServiceInterface} with instance type {InstanceType}",
            serviceInterfaceName, instance.GetType().Name);
        // Takes effect only for connections that start after this call, since each session reads
        // the list when it begins.
        instances.Add((instance, OptionsForType<T>()));
    }
    /// <summary>
    /// Register an instance resolver to resolve instances to respond to <typeparamref name="T"/>, in the context of a particular connection
    /// </summary>
    public void RegisterPerClientInstanceResolver<T>(Func<ClientInfo, object> instanceFunc) {
        var serviceInterfaceName = typeof(T).Name;
        logger.Debug("Registering per-client service resolver for {ServiceInterface}", serviceInterfaceName);
        // Because each handler enumerates this same list, a resolver added later still applies to
        // connections that have not yet called ConfigureFactoriesAsync.
        perClientInstances.Add((instanceFunc, OptionsForType<T>()));
    }
    
    /// <summary>
    /// Process that sits in a loop watching for clients to ask for RPC access
    /// </summary>
    private async Task NamedPipeServerAsync() {
        logger.Information("Named pipe server loop starting");
        // Used only to correlate log lines; it is incremented after each accepted connection, so
        // the first session is 1.
        int connectionId = 0;
        while (true) {
            try {
                // A new server instance is created on every pass. MaxAllowedServerInstances lets
                // many pipes share this name, so sessions already connected keep their pipes while
                // the next one waits.
                var server = new NamedPipeServerStream(
                    jsonRpcConfiguration.NamedStreamName,
                    PipeDirection.InOut,
                    NamedPipeServerStream.MaxAllowedServerInstances,
                    PipeTransmissionMode.Byte,
                    PipeOptions.Asynchronous);

                logger.Debug("Waiting for client connection on named pipe");
                try {
                    await server.WaitForConnectionAsync().ConfigureAwait(false);
                } catch {
                    // A stream that never connected has no other owner, so it is disposed here
                    // before the rethrow reaches the outer catch.
                    server.Dispose();
                    throw;
                }
                
                connectionId++;
                logger.Information("Client connected to named pipe, starting RPC session {ConnectionId}", connectionId);
                // Not awaited, so the loop returns to accept the next client straight away. The
                // session then owns the stream and disposes it itself.
                RespondToRpcRequestsAsync(server, connectionId)
                    .Forget(); // Release control to host to start another pipe
            } catch (Exception exception) {
                // Failures creating or waiting on a pipe are logged and reported, and the loop
                // then immediately tries again with a new pipe.
                logger.Error(exception, "Error in named pipe server loop");
                errorReporter.SendSilentlyAsync(exception).Forget();
            }
        }
        // ReSharper disable once FunctionNeverReturns
    }
    /// <summary>
    /// Respond to RPC requests coming from onboard a connected stream
    /// </summary>
    private async Task RespondToRpcRequestsAsync(Stream stream, int connectionId) {
        logger.Information("Starting RPC request handler for connection {ConnectionId}", connectionId);
        
        try {
            // Messages are MessagePack-encoded and framed by length headers over the pipe, so the
            // client must use the same framing and serializer options.
            using var serverFormatter = new MessagePackFormatter();
            serverFormatter.SetMessagePackSerializerOptions(jsonRpcConfiguration.GetSerializerOptions());
            await using var serverHandler = new LengthHeaderMessageHandler(stream.UsePipe(), serverFormatter);
            
            // AllowModificationWhileListening is required because per-client targets are added by
            // ConfigureFactoriesAsync after StartListening has been called.
            using var jsonRpc = new JsonRpc(serverHandler) {
                AllowModificationWhileListening = true,
                ExceptionStrategy = ExceptionProcessing.CommonErrorData,
                ActivityTracingStrategy = new RpcServerActivityTracingStrategy(RpcActivitySource.Instance),
            };

            // Add statically registered services
            foreach (var (instance, options) in instances) {
                // The same singleton objects are added to each session, so any state they hold is
                // shared across clients.
                jsonRpc.AddLocalRpcTarget(instance, options);
            }

            // Add per-client instance resolver handler
            using var rpcConnectionConfigurator = new ClientDependentRegistrationHandler(jsonRpc, perClientInstances, logger.ForContext<ClientDependentRegistrationHandler>(), connectionId);
            jsonRpc.AddLocalRpcTarget(
                rpcConnectionConfigurator,
                OptionsForType<IRpcConnectionConfigurator>());

            // Start by listening and await graceful shutdown
            logger.Information("Starting JSON-RPC listener for connection {ConnectionId}", connectionId);
            // Until the client configures factories, only singletons and the configurator can
            // answer requests.
            jsonRpc.StartListening();
            // Completion finishes when the connection closes or fails.
            await jsonRpc.Completion.ConfigureAwait(false);
            // DispatchCompletion waits for requests already dispatched to finish, so per-client
            // services and the stream are not disposed under running calls.
            await jsonRpc.DispatchCompletion.ConfigureAwait(false);
            
            logger.Information("RPC session completed for connection {ConnectionId}", connectionId);
        } catch (DependencyResolutionException) {
            // Autofac resolution failures skip logging and reporting and are rethrown into the
            // task that the accept loop discarded; the finally block still disposes the stream.
            throw;
        } catch (Exception exception) {
            logger.Error(exception, "Error in RPC request handler for connection {ConnectionId}", connectionId);
            errorReporter.SendSilentlyAsync(exception).Forget();
        } finally {
            // The session owns the pipe, so it is disposed on every exit path, after the using
            // declarations above have been disposed.
            stream.Dispose();
        }
    }

    /// <summary>
    /// Gets the appropriate options for a given type registration
    /// </summary>
    private static JsonRpcTargetOptions OptionsForType<T>() {
        // Every method and event name is prefixed with the full type name of the registered
        // interface plus an underscore, such as "Zaldaren.ThreeSixty.Model.ITeam_" followed by the
        // method name. This lets many services share one connection without name clashes. Clients
        // must build names the same way, and renaming or moving an interface changes the wire
        // names.
        return new JsonRpcTargetOptions {
            MethodNameTransform = str => $"{typeof(T)}_{str}",
            EventNameTransform = str => $"{typeof(T)}_{str}"
        };
    }
    
    /// <summary>
    /// Passes each renderer call through unchanged to the shared character helper, so renderer
    /// calls and character-factory calls from one client act on the same object.
    /// </summary>
    sealed class RendererForwarder : IRpcRendererHelper {
        readonly IRpcRendererHelper impl;

        public RendererForwarder(IRpcRendererHelper impl) {
            this.impl = impl;
        }

        public Task<byte[]> RenderAsync(string characterId, CropType cropType) {
            return impl.RenderAsync(characterId, cropType);
        }

        public Task<byte[]> RenderHeadMetafileAsync(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective) {
            return impl.RenderHeadMetafileAsync(characterId, expression, perspective);
        }

        public Task<byte[]> RenderMetafileAsync(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType) {
            return impl.RenderMetafileAsync(characterId, expression, pose, perspective, cropType);
        }

        public Task<byte[]> RenderHeadBitmapAsync(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective, int maxDimension) {
            return impl.RenderHeadBitmapAsync(characterId, expression, perspective, maxDimension);
        }

        public Task<byte[]> RenderBitmapAsync(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType, int maxDimension) {
            return impl.RenderBitmapAsync(characterId, expression, pose, perspective, cropType, maxDimension);
        }

        public Task<byte[]> RenderAsync(string characterId, string cropType, CropType cropType1) {
            return impl.RenderAsync(characterId, cropType, cropType1);
        }

        public Task<byte[]> RenderThumbnailAsync(string characterId, string poseId, CropType cropType) {
            return impl.RenderThumbnailAsync(characterId, poseId, cropType);
        }
    }
    
    /// <summary>
    /// Limits the shared helper to the photographic interface's members, with each call forwarded
    /// as is.
    /// </summary>
    sealed class PhotographicForwarder : IRpcPhotographicCharacterFactoryHelper {
        readonly IRpcPhotographicCharacterFactoryHelper impl;

        public PhotographicForwarder(IRpcPhotographicCharacterFactoryHelper impl) {
            this.impl = impl;
        }

        public Task<bool> GetIsValidAsync() {
            return impl.GetIsValidAsync();
        }

        public Task<string> GetDefaultPoseAsync(string characterId) {
            return impl.GetDefaultPoseAsync(characterId);
        }

        public Task<List<string>> GetPosesAsync(string characterId) {
            return impl.GetPosesAsync(characterId);
        }

        public Task<string> GetNameAsync(string characterId) {
            return impl.GetNameAsync(characterId);
        }

        public Task<string> GetNameAsync(CropType characterId) {
            return impl.GetNameAsync(characterId);
        }

        public Task<List<Tuple<string, string>>> GetFiltersAsync(string characterId, string poseId) {
            return impl.GetFiltersAsync(characterId, poseId);
        }

        public Task<CropType?> GetLegacyCropTypeAsync(string poseId) {
            return impl.GetLegacyCropTypeAsync(poseId);
        }

        public Task<RectangleF> GetCropRectangleAsync(string characterId, string poseId, CropType cropType) {
            return impl.GetCropRectangleAsync(characterId, poseId, cropType);
        }

        public Task<string> MapAsync(string characterId, string poseId) {
            return impl.MapAsync(characterId, poseId);
        }
    }
    
    /// <summary>
    /// Limits the shared helper to the illustrated interface's members, with each call forwarded as
    /// is.
    /// </summary>
    sealed class IllustratedForwarder : IRpcIllustratedCharacterFactoryHelper {
        readonly IRpcIllustratedCharacterFactoryHelper impl;

        public IllustratedForwarder(IRpcIllustratedCharacterFactoryHelper impl) {
            this.impl = impl;
        }

        public Task<bool> GetIsValidAsync() {
            return impl.GetIsValidAsync();
        }

        public Task<List<IllustratedCharacterExpression>> GetExpressionsAsync() {
            return impl.GetExpressionsAsync();
        }

        public Task<List<IllustratedCharacterPose>> GetPosesAsync(IllustratedCharacterPerspective perspective) {
            return impl.GetPosesAsync(perspective);
        }

        public Task<string> GetNameAsync(string characterId) {
            return impl.GetNameAsync(characterId);
        }

        public Task<string> GetNameAsync(IIllustratedCharacterConfiguration illustratedCharacterConfiguration, CropType cropType) {
            return impl.GetNameAsync(illustratedCharacterConfiguration, cropType);
        }

        public Task<string> GetNameByExpressionAsync(IllustratedCharacterExpression illustratedCharacterConfiguration) {
            return impl.GetNameByExpressionAsync(illustratedCharacterConfiguration);
        }

        public Task<string> GetNameByPoseAndCropTypeAsync(IllustratedCharacterPose illustratedCharacterConfiguration, CropType cropType) {
            return impl.GetNameByPoseAndCropTypeAsync(illustratedCharacterConfiguration, cropType);
        }

        public Task<string> GetNameByPerspectiveAsync(IllustratedCharacterPerspective illustratedCharacterConfiguration) {
            return impl.GetNameByPerspectiveAsync(illustratedCharacterConfiguration);
        }

        public Task<string> GetNameByCropTypeAsync(CropType illustratedCharacterConfiguration) {
            return impl.GetNameByCropTypeAsync(illustratedCharacterConfiguration);
        }

        public Task<IllustratedCharacterPartType> ParseTypeAsync(string fileName) {
            return impl.ParseTypeAsync(fileName);
        }

        public Task<Tuple<IllustratedCharacterPose, IllustratedCharacterPerspective>> ParseBodyAsync(string fileName) {
            return impl.ParseBodyAsync(fileName);
        }

        public Task<Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective, IllustratedCharacterStance>> ParseHeadAsync(string fileName) {
            return impl.ParseHeadAsync(fileName);
        }

    }
    
    /// <summary>
    /// Carries out client-specific configuration of connected services, once the client connection has provided enough information to carry this out
    /// </summary>
    sealed class ClientDependentRegistrationHandler : IDisposable, IRpcConnectionConfigurator {
        /// <summary>
        /// Used only to detect repeats: a second call is logged as an error but still proceeds,
        /// running every factory again and adding the results as further targets.
        /// </summary>
        int callCount;            
        private readonly JsonRpc rpc;
        /// <summary>
        /// The host's own per-client list, enumerated at configure time rather than copied when
        /// this handler is built.
        /// </summary>
        private readonly IEnumerable<(Func<ClientInfo, object> instanceFunc, JsonRpcTargetOptions jsonRpcTargetOptions)> factories;
        private readonly ILogger logger;
        private readonly int connectionId;
        /// <summary>
        /// Holds the per-client instances that turned out to be disposable, so Dispose can release
        /// them when the session ends.
        /// </summary>
        private readonly List<IDisposable> disposables = new();
        
        public ClientDependentRegistrationHandler(JsonRpc rpc, IEnumerable<(Func<ClientInfo, object> instanceFunc, JsonRpcTargetOptions jsonRpcTargetOptions)> factories, ILogger logger, int connectionId) {
            this.rpc = rpc;
            this.factories = factories;
            this.logger = logger;
            this.connectionId = connectionId;
            
            logger.Debug("Created ClientDependentRegistrationHandler for connection {ConnectionId}", connectionId);
        }
        public void Dispose() {
            logger.Debug("Disposing ClientDependentRegistrationHandler for connection {ConnectionId}, cleaning up {DisposableCount} disposable services",
                connectionId, disposables.Count);
            // Each disposal is wrapped on its own, so one failing service is logged and the rest
            // are still disposed.
            foreach (var disposable in disposables) {
                try {
                    disposable.Dispose();
                } catch (Exception ex) {
                    logger.Warning(ex, "Error disposing service in connection {ConnectionId}", connectionId);
                }
            }
        }
        /// <summary>
        /// Called remotely by the client with its ClientInfo; this is the point at which per-client
        /// services become reachable on the connection.
        /// </summary>
        public Task<bool> ConfigureFactoriesAsync(ClientInfo info) {
            if (callCount != 0) {
                logger.Error("ConfigureFactoriesAsync called multiple times for connection {ConnectionId}! Client: {ClientProduct} {ClientVersion}",
                    connectionId, info.Product, info.ProductVersion);
            }
            callCount++;
            
            logger.Information("Configuring per-client factories for connection {ConnectionId}, Client: {ClientProduct} {ClientVersion}, Process: {ProcessId}",
                connectionId, info.Product, info.ProductVersion, info.ProcessId);
                        
            int configuredCount = 0;
            // Factories run in registration order. A failure is logged and rethrown, so targets
            // added before it stay registered and the exception returns to the calling client as
            // an RPC error.
            foreach (var (instanceFactory, jsonRpcTargetOptions) in factories) {
                try {
                    var instance = instanceFactory(info);
                    rpc.AddLocalRpcTarget(instance, jsonRpcTargetOptions);
                    // The disposable check uses the object the factory returned, which for the
                    // forwarders is the wrapper rather than the cached helper.
                    if (instance is IDisposable disposable) {
                        disposables.Add(disposable);
                    }
                    configuredCount++;
                } catch (Exception ex) {
                    logger.Error(ex, "Failed to configure factory for connection {ConnectionId}", connectionId);
                    throw;
                }
            }
            logger.Information("Successfully configured {ConfiguredCount} per-client services for connection {ConnectionId}",
                configuredCount, connectionId);
            // Returns true whenever it finishes; failures surface as exceptions instead of false.
            return Task.FromResult(true);
        }
        public Task<bool> EnableTraceLoggingAsync() {
            var traceSourceName = "RpcServerHost";
            logger.Information("Enabling trace logging for connection {ConnectionId} with source {TraceSource}",
                connectionId, traceSourceName);
                        
            // Replaces this connection's trace source with one that passes every level, and routes
            // its output into the connection's logger through LoggerTraceListener. Each call
            // creates a new source.
            rpc.TraceSource = new System.Diagnostics.TraceSource(traceSourceName, System.Diagnostics.SourceLevels.All);
            rpc.TraceSource.Listeners.Add(new LoggerTraceListener(logger));
            return Task.FromResult(true);
        }
    }
}
