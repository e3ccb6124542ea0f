/*
 * Opens a new named-pipe connection to the installer service on each CreateAsync call. It returns
 * an InstallerServiceRpc built on that connection together with the product library, the install
 * location setting and the caller's progress reporter.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService.Internal
{
    using System;
    using System.Threading.Tasks;
    using StreamJsonRpc;

    internal sealed class InstallerServiceFactory : IInstallerServiceFactory
    {
        /// <summary>
        /// The time allowed to reach the pipe server; on a timeout or any other connect failure the
        /// stream is closed and the error goes to the caller.
        /// </summary>
        private const int RpcConnectionTimeout = 3000;

        private readonly INamedPipeStreamFactory namedPipeStreamFactory;
        private readonly IProductLibrary productLibrary;
        private readonly IInstallLocationSetting installLocationSetting;

        public InstallerServiceFactory(
            INamedPipeStreamFactory namedPipeStreamFactory,
            IProductLibrary productLibrary,
            IInstallLocationSetting installLocationSetting)
        {
            this.namedPipeStreamFactory = namedPipeStreamFactory;
            this.productLibrary = productLibrary;
            this.installLocationSetting = installLocationSetting;
        }

        public async Task<IInstallerService> CreateAsync(IProgress<int> progress)
        {
            var rpcStream = namedPipeStreamFactory.CreateClientStream();

            try
            {
                await rpcStream.ConnectAsync(RpcConnectionTimeout).ConfigureAwait(false);

                // The stream is passed to the returned service, and this factory keeps no
                // reference to it.
                return new InstallerServiceRpc(rpcStream, productLibrary, installLocationSetting, progress);
            }
            catch
            {
                rpcStream?.Dispose();
                throw;
            }
        }
    }
}
