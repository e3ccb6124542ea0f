namespace Zaldaren.ThreeSixty.Core.Internal
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Zaldaren.ThreeSixty.Model;
    using Serilog;

    /// <summary>
    /// Downloads the newest release of each product the service offers that is installed in an older
    /// version, once the product manifest has been synchronized, so that the update is on disk when
    /// the user asks for it. Nothing is downloaded while automatic updates are off.
    /// </summary>
    internal sealed class ProductBackgroundDownloader : IProductBackgroundDownloader
    {
        private readonly IProductLibrary productLibrary;
        private readonly IServiceProductFactory serviceProductFactory;
        private readonly IAutomaticUpdatesSetting automaticUpdatesSetting;
        private readonly IProductAssetFactory productAssetFactory;
        private readonly ILogger logger;

        public ProductBackgroundDownloader(
            IProductLibrary productLibrary,
            IServiceProductFactory serviceProductFactory,
            IAutomaticUpdatesSetting automaticUpdatesSetting,
            IProductAssetFactory productAssetFactory,
            ILogger logger)
        {
            this.productLibrary = productLibrary;
            this.serviceProductFactory = serviceProductFactory;
            this.automaticUpdatesSetting = automaticUpdatesSetting;
            this.productAssetFactory = productAssetFactory;
            this.logger = logger;
        }

        public void ScheduleBackgroundDownloads()
        {
            // The metas are known once the manifest synchronization has run, failed or not; before
            // the first run (it runs for a signed-in session) they are the stored ones.
            (productLibrary.SynchronizationTask ?? Task.CompletedTask)
                .ContinueWith(_ => DownloadUpdates(), TaskScheduler.Default)
                .ContinueWith(task => logger.Error(task.Exception, "Background downloads could not be scheduled"), TaskContinuationOptions.OnlyOnFaulted);
        }

        private void DownloadUpdates()
        {
            if (!automaticUpdatesSetting.IsAutomaticUpdatesEnabled)
            {
                logger.Information("Automatic updates are off; no background downloads");
                return;
            }

            var metas = productLibrary.Metas.ToList();
            foreach (var product in serviceProductFactory.CreateProducts(metas).Where(product => product.State == ProductState.OutOfDate))
            {
                var meta = metas.FirstOrDefault(candidate => candidate.ProductFamily == product.Family && candidate.ProductChannel == product.Channel && candidate.Version == product.LatestAvailableVersion);
                if (meta == null || productAssetFactory.LoadPackage(meta) != null || productLibrary.IsDownloading(meta.Id))
                {
                    continue;
                }

                logger.Information("Downloading {Product} {Version} in the background", product.Name, meta.Version);
                productLibrary.CreateDownload(meta.Id);
            }

            logger.Information("Background downloads checked {Count} product metas", metas.Count);
        }
    }
}
