/*
 * Gives a disposable handle on the installer service process that reports its status and client
 * count, starts and stops it, and deletes its logs.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System.Threading.Tasks;

    public interface IInstallerProcess : System.IDisposable
    {
        int ClientCount { get; }

        InstallerProcessStatus GetStatus();

        Task<InstallerProcessStartResult> StartAsync();

        Task StopAsync();

        Task<bool> DeleteLogsAsync();
    }
}
