/*
 * Runs an installer file and reads diagnostics, and is disposable. The two ExecuteAsync overloads
 * differ only in how they name the target: one takes an IProduct, the other takes the family,
 * channel and architecture directly. Both take an operation, a mode and a waitForCompletion flag.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService;

using System.Threading.Tasks;

/// <summary>
/// Defines the members that service installers should
/// provide.
/// </summary>
public interface IInstallerService : System.IDisposable
{
    Task ExecuteAsync(string filePath, IProduct product, ProductInstallOperation operation, ProductInstallMode mode, bool waitForCompletion);

    Task ExecuteAsync(
        string filePath,
        Zaldaren.Model.ProductFamily family,
        ProductChannel channel,
        System.Runtime.InteropServices.Architecture architecture,
        ProductInstallOperation operation,
        ProductInstallMode mode,
        bool waitForCompletion
    );

    Task<InstallerServiceDiagnosticInformation> GetDiagnosticInformationAsync();
}
