/*
 * Exposes update handling as two steps: checking for updates synchronizes the product manifest,
 * and downloading updates schedules background downloads with the product background downloader.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
    using System.Threading.Tasks;
    using Zaldaren.ThreeSixty.Model;

    internal sealed class DeploymentManager : IDeploymentManager
    {
        private readonly IProductBackgroundDownloader _productBackgroundDownloader;
        private readonly IProductManifestSynchronizer _productManifestSynchronizer;

        public DeploymentManager(
            IProductBackgroundDownloader productBackgroundDownloader,
            IProductManifestSynchronizer productManifestSynchronizer)
        {
            _productBackgroundDownloader = productBackgroundDownloader;
            _productManifestSynchronizer = productManifestSynchronizer;
        }

        public Task CheckForUpdatesAsync()
        {
            return _productManifestSynchronizer.SynchronizeAsync();
        }

        public Task DownloadUpdatesInBackgroundAsync()
        {
            // Only schedules the downloads; the returned task is already complete, so awaiting it
            // does not wait for any download to finish.
            _productBackgroundDownloader.ScheduleBackgroundDownloads();

            return Task.CompletedTask;
        }
    }
}
