/*
 * Starts a single-instance .NET Remoting host entirely from its constructor. It creates a wait
 * handle and throws ServiceException if the handle already existed. It then registers an IPC
 * server channel with a binary formatter sink followed by a type-filtering sink. Next it builds a
 * SecureChannelFactory from the injected services and the Core.Factory getters and publishes it at
 * the configured URI. Finally it sets the handle to signal readiness. Any failure after the handle
 * is created disposes whatever was set up and rethrows. Disposal undoes the steps in reverse.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Zaldaren.ThreeSixty.Core;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Server.Internal;
using JetBrains.Annotations;
#pragma warning disable CS0618
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Ipc;
#pragma warning restore CS0618
using System.Collections;
using IApiUriConfigurations = Zaldaren.ThreeSixty.Model.IApiUriConfigurations;
using IAuthenticatedPingback = Zaldaren.ThreeSixty.Model.IAuthenticatedPingback;
using IConnection = Zaldaren.ThreeSixty.Model.IConnection;
using IDiagnostics = Zaldaren.ThreeSixty.Model.IDiagnostics;
using IDiagnosticsLogger = Zaldaren.ThreeSixty.Model.IDiagnosticsLogger;
using INetworkEnvironmentManager = Zaldaren.ThreeSixty.Model.INetworkEnvironmentManager;
using INotifications = Zaldaren.ThreeSixty.Model.INotifications;
using IProfileFactory = Zaldaren.ThreeSixty.Model.IProfileFactory;
using IServiceOriginatedNotifier = Zaldaren.ThreeSixty.Model.IServiceOriginatedNotifier;
using IServiceProblemSimulator = Zaldaren.ThreeSixty.Model.IServiceProblemSimulator;
using ISignIn = Zaldaren.ThreeSixty.Model.ISignIn;
using IStockMediaSearcher = Zaldaren.ThreeSixty.Model.IStockMediaSearcher;
using ITeam = Zaldaren.ThreeSixty.Model.ITeam;
using ITeamMedia = Zaldaren.ThreeSixty.Model.ITeamMedia;
using ITeamSlides = Zaldaren.ThreeSixty.Model.ITeamSlides;
using ITextToSpeech = Zaldaren.ThreeSixty.Model.ITextToSpeech;
using NotNull = JetBrains.Annotations.NotNullAttribute;

// ReSharper disable RedundantTypeArgumentsOfMethod

namespace Zaldaren.ThreeSixty.Remoting.Server
{
	[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Access via remoting")]
	[Obsolete]
	public sealed class RemotingServer : DisposableMarshalByRefObject
	{
		/// <summary>
		/// Its creation result decides whether another instance is already running. It is set only
		/// after the factory is published and is held until disposal.
		/// </summary>
		private readonly EventWaitHandle waitHandle;
		/// <summary>
		/// Registered process-wide with ChannelServices, so it must be unregistered on disposal.
		/// </summary>
		private readonly IChannel ipcChannel;
		/// <summary>
		/// This is the single object exposed to remote clients. All injected services reach them
		/// only through it.
		/// </summary>
		private readonly SecureChannelFactory secureChannelFactory;

		[Obsolete]
		public RemotingServer( [NotNull] IDiagnostics diagnostics,
		                       [NotNull] IDiagnosticsLogger diagnosticsLogger,
		                       [NotNull] IConnection connection,
		                       [NotNull] ISignIn signIn,
		                       [NotNull] ITeam team,
		                       [NotNull] ITeamSlides teamSlides,
		                       [NotNull] ITeamMedia teamMedia,
		                       [NotNull] IProfileFactory profileFactory,
		                       [NotNull] IStockMediaSearcher stockMediaSearcher,
		                       [NotNull] ITextToSpeech textToSpeech,
		                       [NotNull] INotifications notifications,
		                       [NotNull] IAuthenticatedPingback authenticatedPingback,
		                       [NotNull] IApiUriConfigurations apiUriConfigurations,
		                       [NotNull] INetworkEnvironmentManager networkEnvironmentManager,
		                       [CanBeNull] IServiceProblemSimulator serviceProblemSimulator,
		                       [NotNull] IServiceOriginatedNotifier serviceOriginatedNotifier,
		                       [NotNull] ITranslator translator)
		{
			var remotingConfiguration = new DefaultRemotingConfiguration();
			IRemotingSettings settings = remotingConfiguration.Settings;
			IRemotingServerConfiguration service = remotingConfiguration.Server;
			ISecureChannelFactoryConfiguration secureChannelFactoryConfiguration = remotingConfiguration.SecureChannelFactory;

			// isNewHandle false means the handle already existed, which is taken to mean a server
			// is already running.
			waitHandle = new RemotingWaitHandle(settings, service).Create(out bool isNewHandle);
			if (!isNewHandle)
			{
				// This path is outside the try, so Dispose is never called. The handle is released
				// here before throwing.
				waitHandle.Dispose();
				throw new ServiceException(); // Already running
			}

			try
			{
				var channelName = service.Channel.Name;
				var channelPort = service.Channel.Port;

				// typeFilterLevel Full lets the binary formatter deserialize any serializable
				// type, including delegates and object references. includeVersions false leaves
				// assembly versions out of serialized type names.
				var binaryServerFormatterSinkProvider = new BinaryServerFormatterSinkProvider(new Hashtable()
				                                                                              {
					                                                                              {
						                                                                              "typeFilterLevel", "Full"
					                                                                              }, {
						                                                                              "includeVersions", "false"
					                                                                              }
				                                                                              },
				                                                                              null);
				// Places the type-filtering sink after the formatter in the server sink chain, so
				// every deserialized message passes through it.
				binaryServerFormatterSinkProvider.Next = new TypeFilteringServerChannelSinkProvider();

				// The name and port from the configuration identify the IPC endpoint that clients
				// connect to.
				this.ipcChannel = new IpcServerChannel(channelName, channelPort, binaryServerFormatterSinkProvider);
				// The false argument requests no channel-level security for this registration.
				ChannelServices.RegisterChannel(ipcChannel, false);

				// The Core.Factory members are passed as method groups. The factory receives
				// delegates and decides when to call them, instead of receiving ready instances.
				secureChannelFactory = new SecureChannelFactory(secureChannelFactoryConfiguration,
				                                                diagnostics,
				                                                diagnosticsLogger,
				                                                connection,
				                                                signIn,
				                                                Core.Factory.GetCharacterFactory,
				                                                Core.Factory.GetTemplateFactory,
				                                                Core.Factory.GetReviewItemFactory,
				                                                Core.Factory.GetReachFactory,
				                                                team,
				                                                teamSlides,
				                                                teamMedia,
				                                                Core.Factory.GetProductFactory,
				                                                profileFactory,
				                                                stockMediaSearcher,
				                                                textToSpeech,
				                                                notifications,
				                                                authenticatedPingback,
				                                                apiUriConfigurations,
				                                                networkEnvironmentManager,
				                                                serviceProblemSimulator,
				                                                serviceOriginatedNotifier,
				                                                translator);
				// Publishes this instance at the configured URI. Remote calls through the channel
				// reach it from this point on.
				RemotingServices.Marshal(secureChannelFactory, secureChannelFactoryConfiguration.Uri);

				// If the simulator is enabled, notify it that the service is ready to go.
				serviceProblemSimulator?.NotifyServiceStarted(ipcChannel);

				// A handle that cannot be set is treated as a failure. The catch below then tears
				// everything down.
				if (!waitHandle.Set())
					throw new NotImplementedException();
			}
			catch (Exception)
			{
				// Fields are null when the failure came early, which is why
				// DisposeManagedResources checks each one. The original exception is rethrown.
				Dispose();
				throw;
			}
		}

		/// <summary>
		/// Disconnecting first stops new remote calls before the factory is disposed. The channel
		/// is unregistered next, and the handle is released last so a new instance can start.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			if (secureChannelFactory != null)
			{
				RemotingServices.Disconnect(secureChannelFactory);
				secureChannelFactory.Dispose();
			}

			if (ipcChannel != null)
				ChannelServices.UnregisterChannel(ipcChannel);

			if (waitHandle != null)
			{
				waitHandle.Dispose();
			}
		}

		/// <summary>
		/// The class holds no unmanaged resources directly, so there is nothing to release here.
		/// </summary>
		protected override void DisposeUnmanagedResources()
		{
		}
		// ReSharper restore RedundantTypeArgumentsOfMethod
	}
}
