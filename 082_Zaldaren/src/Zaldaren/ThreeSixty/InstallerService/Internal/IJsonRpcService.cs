/*
 * Contract for an RPC service that runs an install operation on a file path for a desktop session
 * and product settings, reporting integer progress and returning a uint, plus reading a thumbprint
 * and setting certificates from signed JSON.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Model;

/// <summary>
/// Defines the JSON-RPC service.
/// </summary>
internal interface IJsonRpcService
{
    Task<uint> ExecuteAsync(
        string untrustedFilePath,
        uint desktopSessionId,
        ProductFamily family,
        ProductChannel channel,
        ProductInstallOperation operation,
        ProductInstallMode mode,
        Architecture platformArchitecture,
        IProgress<int> progress,
        string installLocation = "");

    string GetThumbprint();

    void SetValidCertificates(string signedJson);
}
