/*
 * Asynchronously creates an IInstallerApplication, which is a disposable proxy to the installer
 * process.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System.Threading.Tasks;

    public interface IInstallerApplicationFactory
    {
        Task<IInstallerApplication> CreateAsync();
    }
}
