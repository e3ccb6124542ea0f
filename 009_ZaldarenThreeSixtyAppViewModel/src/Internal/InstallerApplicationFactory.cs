/*
 * Takes a client pipe stream from the injected factory, connects it within a time limit, and pairs
 * it with a JSON-RPC proxy for the installer service in a new InstallerApplication.
 */
using System.IO.Pipes;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model.InstallerService;
using StreamJsonRpc;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class InstallerApplicationFactory : IInstallerApplicationFactory
    {
        private const int RpcConnectionTimeout = 3000;
        private readonly INamedPipeStreamFactory namedPipeStreamFactory;

        public InstallerApplicationFactory(INamedPipeStreamFactory namedPipeStreamFactory)
        {
            this.namedPipeStreamFactory = namedPipeStreamFactory;
        }

        public async Task<IInstallerApplication> CreateAsync()
        {
            var namedPipeClientStream = this.namedPipeStreamFactory.CreateClientStream();

            try
            {
                await namedPipeClientStream.ConnectAsync(RpcConnectionTimeout).ConfigureAwait(false);
            }
            catch
            {
                // On a timeout or any connection error, the stream is disposed before rethrowing,
                // since nothing else holds it yet.
                namedPipeClientStream.Dispose();
                throw;
            }

            return new InstallerApplication(
                namedPipeClientStream,
                JsonRpc.Attach<IInstallerServiceApplication>(namedPipeClientStream));
        }
    }
}
