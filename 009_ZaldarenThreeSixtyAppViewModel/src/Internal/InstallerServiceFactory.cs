namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides a factory for connecting to installer services.
    /// </summary>
    internal sealed class InstallerServiceFactory : IInstallerServiceFactory
    {
        /// <summary>
        /// Milliseconds passed to ConnectAsync, so a missing installer service fails the call after
        /// about three seconds instead of waiting indefinitely.
        /// </summary>
        private const int RpcConnectionTimeout = 3000;
        private readonly Zaldaren.ThreeSixty.Model.InstallerService.INamedPipeStreamFactory namedPipeStreamFactory;
        private readonly Zaldaren.ThreeSixty.Model.IProductLibrary productLibrary;
        private readonly Zaldaren.ThreeSixty.Model.IInstallLocationSetting installLocationSetting;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallerServiceFactory" /> class.
        /// </summary>
        /// <param name="namedPipeStreamFactory">The RPC named pipe stream factory.</param>
        /// <param name="productLibrary">The product library.</param>
        /// <param name="installLocationSetting">The install location setting.</param>
        public InstallerServiceFactory(
            Zaldaren.ThreeSixty.Model.InstallerService.INamedPipeStreamFactory namedPipeStreamFactory,
            Zaldaren.ThreeSixty.Model.IProductLibrary productLibrary,
            Zaldaren.ThreeSixty.Model.IInstallLocationSetting installLocationSetting)
        {
            this.namedPipeStreamFactory = namedPipeStreamFactory;
            this.productLibrary = productLibrary;
            this.installLocationSetting = installLocationSetting;
        }

        /// <summary>
        /// Creates an instance of an <see cref="IInstallerService"/>.
        /// </summary>
        /// <param name="progress">The progress provider.</param>
        /// <returns>The instance of the <see cref="IInstallerService"/>.</returns>
        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "The resulting instance is disposed by the caller.")]
        public async Task<IInstallerService> CreateAsync(IProgress<int> progress)
        {
            // The stream is created before the try block so that it can be disposed there if
            // connecting or constructing the RPC wrapper throws.
            var rpcStream = this.namedPipeStreamFactory.CreateClientStream();
            try
            {
                await rpcStream.ConnectAsync(RpcConnectionTimeout).ConfigureAwait(false);
                // On success the new instance owns the stream, and the caller must dispose the
                // returned service to release the pipe.
                return new InstallerServiceRpc(rpcStream, this.productLibrary, this.installLocationSetting, progress);
            }
            catch
            {
                // Disposes the stream only on failure, then rethrows the original exception
                // unchanged to the caller.
                rpcStream?.Dispose();
                throw;
            }
        }
    }
}
