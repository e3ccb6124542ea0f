namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System.Threading.Tasks;

    /// <summary>
    /// Provides a proxy for a client to communicate with installer
    /// services that are running in their own process.
    /// </summary>
    public interface IInstallerApplication : System.IDisposable
    {
        /// <summary>
        /// The result is a bool, so callers branch on whether the delete succeeded.
        /// </summary>
        Task<bool> DeleteLogsAsync();

        Task ExitAsync();

        Task<InstallerServiceDiagnosticInformation> GetDiagnosticInformationAsync();
    }
}
