/*
 * Connects a fresh named-pipe client stream to the installer service and wraps it, with a
 * StreamJsonRpc proxy, in an InstallerApplication that then owns the stream.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService.Internal
{
    using System.Threading.Tasks;
    using StreamJsonRpc;

    internal sealed class InstallerApplicationFactory : IInstallerApplicationFactory
    {
        /// <summary>
        /// The timeout handed to ConnectAsync, the same value InstallerServiceFactory uses; a
        /// service that does not accept within it makes CreateAsync fail.
        /// </summary>
        private const int RpcConnectionTimeout = 3000;

        private readonly INamedPipeStreamFactory namedPipeStreamFactory;

        public InstallerApplicationFactory(INamedPipeStreamFactory namedPipeStreamFactory)
        {
            this.namedPipeStreamFactory = namedPipeStreamFactory;
        }

        public async Task<IInstallerApplication> CreateAsync()
        {
            var stream = namedPipeStreamFactory.CreateClientStream();
            // If the connect fails the stream is disposed, as in InstallerServiceFactory.
            try
            {
                await stream.ConnectAsync(RpcConnectionTimeout).ConfigureAwait(false);
            }
            catch
            {
                stream.Dispose();
                throw;
            }

            // Attach starts listening on the stream straight away. Each CreateAsync call yields a
            // new connection, which callers dispose after use.
            return new InstallerApplication(stream, JsonRpc.Attach<IInstallerServiceApplication>(stream));
        }
    }
}
