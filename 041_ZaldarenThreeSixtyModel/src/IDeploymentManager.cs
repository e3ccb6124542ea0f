/*
 * Checks for updates and downloads them in the background, both asynchronously.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IDeploymentManager
    {
        Task CheckForUpdatesAsync();
        Task DownloadUpdatesInBackgroundAsync();
    }
}
