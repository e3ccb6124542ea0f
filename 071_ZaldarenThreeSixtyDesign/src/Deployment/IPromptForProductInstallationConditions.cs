/*
 * Declares asynchronous yes-or-no checks on whether a product may be downloaded, installed or
 * uninstalled.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment
{
    public interface IPromptForProductInstallationConditions
    {
        Task<bool> CanDownloadAsync(IProduct product);

        Task<bool> CanInstallAsync(IProduct product);

        Task<bool> CanUninstallAsync(IProduct product);
    }
}
