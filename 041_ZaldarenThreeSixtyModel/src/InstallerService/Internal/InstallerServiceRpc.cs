/*
 * Drives a remote installer service over a JSON-RPC connection on a given stream. The constructor
 * attaches a proxy to the service, hooks the Disconnected event and starts listening. Before each
 * execute call, ExecuteAsync asks the service for its thumbprint, fetches the matching valid
 * certificates from the product library and sends them back. It then asks the service to run the
 * installer in this process's desktop session. The disconnect handler stores its reason in a
 * field, so a later lost-connection failure can report why the connection ended. Dispose closes
 * the connection first and then the stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Zaldaren.Model;
using Serilog;
using StreamJsonRpc;
using InstallerServiceApplication = Zaldaren.ThreeSixty.Model.InstallerService.IInstallerServiceApplication;

namespace Zaldaren.ThreeSixty.Model.InstallerService.Internal;

/// <summary>
/// Wraps the client-side only functionality of the JSON-RPC connection.
/// </summary>
internal sealed class InstallerServiceRpc : IInstallerService, IDisposable
{
    /// <summary>
    /// Set only by the Disconnected handler and read when a lost connection is rethrown; until a
    /// disconnect happens it holds the enum's default value.
    /// </summary>
    private DisconnectedReason disconnectedReason;

    private readonly JsonRpc jsonRpc;
    private readonly InstallerServiceApplication installerServiceApplication;
    private readonly Stream rpcStream;
    private readonly IProductLibrary productLibrary;
    private readonly IInstallLocationSetting installLocationSetting;
    private readonly IProgress<int> progress;

    private static ILogger Logger { get; } = Log.ForContext<InstallerServiceRpc>();

    /// <summary>
    /// Connects the RPC connection to the installer service running on the specified stream, and starts listening for incoming messages.
    /// </summary>
    public InstallerServiceRpc(Stream rpcStream, IProductLibrary productLibrary, IInstallLocationSetting installLocationSetting, IProgress<int> progress)
    {
        this.productLibrary = productLibrary;
        this.rpcStream = rpcStream;
        this.installLocationSetting = installLocationSetting;
        this.progress = progress;
        jsonRpc = new(rpcStream);
        installerServiceApplication = jsonRpc.Attach<InstallerServiceApplication>();

        // Subscribed before StartListening, so even a disconnect right after listening begins is
        // recorded.
        jsonRpc.Disconnected += (_, args) =>
        {
            disconnectedReason = args.Reason;

            // Only abnormal endings are logged as errors; the remote side terminating the
            // connection is treated as expected.
            if (args.Reason != DisconnectedReason.RemotePartyTerminated)
            {
                Logger.Error(args.Exception, "Rpc connection disconnected unexpectedly: {Description}, Reason: {Reason}", args.Description, Enum.GetName(typeof(DisconnectedReason), args.Reason));
            }
        };

        jsonRpc.StartListening();
    }

    /// <summary>
    /// Closes the RPC connection and stream.
    /// </summary>
    public void Dispose()
    {
        Logger.Information("Closing RPC connection and stream");

        // The connection is disposed before the stream it reads from.
        jsonRpc?.Dispose();
        rpcStream?.Dispose();
    }

    /// <summary>
    /// Executes the installer, marshaling the path, and progress reporting to the RPC connection.
    /// </summary>
    /// <param name="filePath">The path of the installer to execute on the remote system.</param>
    /// <param name="product">The product being installed.</param>
    /// <param name="waitForCompletion">
    /// If <see langword="true"/>, this method returns when the remote peer reports that the operation has completed.
    /// If <see langword="false"/>, this method returns as soon as the request is sent.
    /// </param>
    public Task ExecuteAsync(string filePath, IProduct product, ProductInstallOperation operation, ProductInstallMode mode, bool waitForCompletion) => 
        ExecuteAsync(filePath, product.Family, product.Channel, (product as IArchitectureAwareProduct)?.PlatformArchitecture ?? default, operation, mode, waitForCompletion);

    public async Task ExecuteAsync(string filePath, ProductFamily family, ProductChannel channel, Architecture architecture, ProductInstallOperation operation, ProductInstallMode mode, bool waitForCompletion)
    {
        // Rejects a null or empty path before any remote call is made.
        if (string.IsNullOrEmpty(filePath))
        {
            throw new ArgumentNullException(nameof(filePath));
        }

        // Runs on every execute, so the service gets the certificates the product library accepts
        // for the thumbprint it currently reports.
        var thumbprint = await installerServiceApplication.GetThumbprintAsync().ConfigureAwait(false);
        var certificates = await productLibrary.GetValidCertificatesAsync(thumbprint).ConfigureAwait(false);
        await installerServiceApplication.SetValidCertificatesAsync(certificates).ConfigureAwait(false);

        // The current process's session id tells the service which desktop session to use; the
        // Process object is disposed in the finally block.
        var thisProcess = Process.GetCurrentProcess();

        try
        {
            var desktopSessionId = thisProcess.SessionId;

            Logger.Information("ExecuteAsync: FilePath={FilePath}, SessionId={SessionId}, Operation={Operation}, Mode={Mode}, WaitForCompletion={WaitForCompletion}, ProductFamily={ProductFamily}, ProductChannel={ProductChannel}, Architecture={Architecture}", filePath, desktopSessionId, operation, mode, waitForCompletion, family, channel, architecture);
            
            // The void Execute proxy call is made without awaiting any result, so in this mode no
            // result code is checked and no lost connection is reported here.
            if (!waitForCompletion)
            {
                installerServiceApplication.Execute(filePath, (uint)desktopSessionId, family, channel, operation, mode, architecture, progress, installLocationSetting.InstallLocation);
                return;
            }

            try
            {
                Logger.Information("ExecuteAsync: Waiting for install task to complete for {FilePath} ({Operation}), ProductFamily={ProductFamily}, ProductChannel={ProductChannel}, Architecture={Architecture}, Mode={Mode}, SessionId={SessionId}", filePath, operation, family, channel, architecture, mode, desktopSessionId);

                var result = await installerServiceApplication.ExecuteAsync(filePath, (uint)desktopSessionId, family, channel, operation, mode, architecture, progress, installLocationSetting.InstallLocation).ConfigureAwait(false);

                // Any nonzero result counts as a failure; it is logged in hex, so 5 appears as
                // 0x5, then thrown as InstallException.
                if (result != 0)
                {
                    Logger.Error("ExecuteAsync: Install task failed with result: 0x{Result:X} for {FilePath} ({Operation}), ProductFamily={ProductFamily}, ProductChannel={ProductChannel}, Architecture={Architecture}, Mode={Mode}, SessionId={SessionId}", result, filePath, operation, family, channel, architecture, mode, desktopSessionId);
                    throw new InstallException(result);
                }
            }
            catch (ConnectionLostException)
            {
                // Adds the recorded disconnect reason's name under the "Reason" key so callers can
                // see why the connection ended.
                throw new InstallServiceException("Installer service connection lost")
                {
                    Data = { ["Reason"] = Enum.GetName(typeof(DisconnectedReason), disconnectedReason) },
                };
            }
        }
        finally
        {
            thisProcess?.Dispose();
        }
    }

    /// <summary>
    /// Forwards the request straight to the remote service.
    /// </summary>
    public Task<InstallerServiceDiagnosticInformation> GetDiagnosticInformationAsync() => installerServiceApplication.GetDiagnosticInformationAsync();
}
