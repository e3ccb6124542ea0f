/*
 * Serves as the installer service application side. It runs an installer file for a desktop
 * session and a product target while reporting integer progress. It can also exit, delete logs,
 * return diagnostics and a thumbprint, and accept a signed JSON string for valid certificates.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService;

using Zaldaren.Model;
using System;
using System.Threading.Tasks;

public interface IInstallerServiceApplication
{
    void Execute(
        string filePath,
        uint desktopSessionId,
        ProductFamily family,
        ProductChannel channel,
        ProductInstallOperation operation,
        ProductInstallMode mode,
        System.Runtime.InteropServices.Architecture platformArchitecture,
        IProgress<int> progress,
        string installLocation = ""
    );

    /// <summary>
    /// Takes the same arguments as Execute, but runs asynchronously and returns a uint when done.
    /// </summary>
    Task<uint> ExecuteAsync(
        string filePath,
        uint desktopSessionId,
        ProductFamily family,
        ProductChannel channel,
        ProductInstallOperation operation,
        ProductInstallMode mode,
        System.Runtime.InteropServices.Architecture platformArchitecture,
        IProgress<int> progress,
        string installLocation = ""
    );

    Task ExitAsync();

    Task<bool> DeleteLogsAsync();

    Task<InstallerServiceDiagnosticInformation> GetDiagnosticInformationAsync();

    Task<string> GetThumbprintAsync();

    Task SetValidCertificatesAsync(string signedJson);
}
