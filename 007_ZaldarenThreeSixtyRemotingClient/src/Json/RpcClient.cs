using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

using Zaldaren.Model;
using Zaldaren.ThreeSixty.Remoting.Client.Internal;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

using Microsoft.VisualStudio.Threading;
using Nerdbank.Streams;
using StreamJsonRpc;

namespace Zaldaren.ThreeSixty.Remoting.Client.Json
{
    /// <summary>
    /// The client's one JSON-RPC link to the desktop service. Its proxies are handed out before
    /// any connection (the container builds them), so the link runs over an in-process stream
    /// that Connect joins to the service's pipe; once joined, the client tells the service who it
    /// is, which adds the per-client services.
    /// </summary>
    public sealed class RpcClient : IRemotingConnection, IDisposable
    {
        private readonly IRemotingService remotingService;
        private readonly IProductInformation productInformation;
        private readonly JoinableTaskFactory jtf;
        private readonly IJsonRpcConfiguration configuration;
        private readonly Stream serviceEnd;
        private readonly JsonRpc jsonRpc;
        private readonly IRpcConnectionConfigurator configurator;
        private NamedPipeClientStream pipe;
        private CancellationTokenSource relayCancellation;

        public RpcClient(IJsonRpcConfigurationFactory jsonRpcConfigurationFactory, IRemotingService remotingService, IProductInformation productInformation, JoinableTaskFactory jtf)
        {
            this.remotingService = remotingService;
            this.productInformation = productInformation;
            this.jtf = jtf;
            configuration = jsonRpcConfigurationFactory.Create();

            var (clientEnd, serviceEnd) = FullDuplexStream.CreatePair();
            this.serviceEnd = serviceEnd;
            var formatter = new MessagePackFormatter();
            formatter.SetMessagePackSerializerOptions(configuration.GetSerializerOptions());
            // Proxies with events add local methods, and they are made after listening starts.
            jsonRpc = new JsonRpc(new LengthHeaderMessageHandler(clientEnd.UsePipe(), formatter)) { AllowModificationWhileListening = true };
            configurator = GetRpcImplementation<IRpcConnectionConfigurator>();
            jsonRpc.StartListening();
        }

        public bool IsConnected => pipe?.IsConnected == true;

        /// <summary>
        /// The JSON-RPC link has no .NET Remoting factory.
        /// </summary>
        public IFactory ServerFactory => null;

        /// <summary>
        /// A proxy of the service's <typeparamref name="T"/>, its names prefixed with the
        /// interface's full name as the service publishes them.
        /// </summary>
        public T GetRpcImplementation<T>()
        {
            return (T)jsonRpc.Attach(typeof(T), new JsonRpcProxyOptions
            {
                MethodNameTransform = name => $"{typeof(T)}_{name}",
                EventNameTransform = name => $"{typeof(T)}_{name}",
            });
        }

        /// <summary>
        /// Starts the service if it is not running, joins its pipe and identifies this client.
        /// </summary>
        public bool Connect()
        {
            if (IsConnected)
                return true;

            if (!remotingService.IsAlive)
                remotingService.Start();

            var newPipe = new NamedPipeClientStream(".", configuration.NamedStreamName, PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                newPipe.Connect((int)new DefaultRemotingConfiguration().Settings.ServiceReadyTimeout.TotalMilliseconds);
            }
            catch (Exception exception) when (exception is TimeoutException or IOException)
            {
                newPipe.Dispose();
                throw new ServiceException("Unable to connect to the service's JSON-RPC pipe", exception);
            }

            pipe = newPipe;
            relayCancellation = new CancellationTokenSource();
            Relay(newPipe, serviceEnd, relayCancellation.Token).Forget();
            Relay(serviceEnd, newPipe, relayCancellation.Token).Forget();

            var clientInfo = new ClientInfo(productInformation.Product, productInformation.AssemblyVersion, typeof(RpcClient).Assembly.GetName().Version, CultureInfo.CurrentUICulture, Process.GetCurrentProcess().Id);
            return jtf.Run(() => configurator.ConfigureFactoriesAsync(clientInfo));
        }

        public bool Reconnect()
        {
            Disconnect();
            return Connect();
        }

        public void Disconnect()
        {
            relayCancellation?.Cancel();
            pipe?.Dispose();
            pipe = null;
        }

        public void Dispose()
        {
            Disconnect();
            jsonRpc.Dispose();
        }

        private static async Task Relay(Stream from, Stream to, CancellationToken cancellationToken)
        {
            try
            {
                await from.CopyToAsync(to, 81920, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception exception) when (exception is OperationCanceledException or IOException or ObjectDisposedException)
            {
                // The pipe was closed by Disconnect or by the service.
            }
        }
    }
}
