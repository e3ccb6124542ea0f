/*
 * A client-side wrapper for the installer service's application-level calls; it logs each call and
 * forwards it to a JSON-RPC proxy. It owns the connected pipe stream and closes it on Dispose, but
 * does not dispose the proxy.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService.Internal
{
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Serilog;

    internal sealed class InstallerApplication : IInstallerApplication
    {
        private readonly Stream rpcStream;
        private readonly IInstallerServiceApplication applicationProxy;

        /// <summary>
        /// Created on first use and cached in a static field that all instances share.
        /// </summary>
        private static ILogger Logger => logger ??= Serilog.Log.ForContext<InstallerApplication>();
        private static ILogger logger;

        /// <summary>
        /// Leaves both the stream and the proxy null, in which case Dispose does nothing.
        /// </summary>
        public InstallerApplication() : this(null, null)
        {
        }

        public InstallerApplication(Stream rpcStream, IInstallerServiceApplication applicationProxy)
        {
            Logger.Information("InstallerApplication.ctor()");
            this.rpcStream = rpcStream;
            this.applicationProxy = applicationProxy;
        }

        public void Dispose()
        {
            rpcStream?.Dispose();
        }

        public async Task ExitAsync()
        {
            Logger.Information("ExitAsync");
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context;
            // results and exceptions from the proxy pass straight through.
            await applicationProxy.ExitAsync().ConfigureAwait(false);
        }

        public async Task<bool> DeleteLogsAsync()
        {
            Logger.Information("DeleteLogsAsync");
            return await applicationProxy.DeleteLogsAsync().ConfigureAwait(false);
        }

        public async Task<InstallerServiceDiagnosticInformation> GetDiagnosticInformationAsync()
        {
            Logger.Information("GetDiagnosticInformationAsync");
            return await applicationProxy.GetDiagnosticInformationAsync().ConfigureAwait(false);
        }
    }
}
