/*
 * Routes downloads of each DownloadableAssetType to its own child downloader, built once per enum
 * value in the constructor with a per-type concurrency limit, and presents them as one downloader.
 * Creation requests are dispatched by the asset's type, the pending and active lists are merged
 * from all children, and each child's creation event is re-raised from this object. Signing out
 * cancels every child's downloads.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
    using Zaldaren.ThreeSixty.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal sealed class ConsolidatedAssetDownloader : IAssetDownloader
    {
        // The key is the DownloadableAssetType. The value is the service keeping track
        // of current downloads and current progress of downloadable assests for a given
        // asset type.
        private readonly IDictionary<DownloadableAssetType, IAssetDownloader> downloaders;

        public event EventHandler<EventArgs<IAssetDownload>> AssetDownloadCreated;
        /// <summary>
        /// Recomputed on each enumeration, so it reflects the children's current lists; results are
        /// concatenated in dictionary order.
        /// </summary>
        public IEnumerable<IAssetDownload> PendingDownloads => downloaders.Values.SelectMany(downloader => downloader.PendingDownloads);
        public IEnumerable<IAssetDownload> ActiveDownloads => downloaders.Values.SelectMany(downloader => downloader.ActiveDownloads);

        public ConsolidatedAssetDownloader(
            IApiAssetDownloadFactory apiAssetDownloadFactory,
            IAssetDownloaderFactory assetDownloaderFactory,
            IDictionary<DownloadableAssetType, int> maxActiveDownloads,
            Model.ISignIn signIn)
        {
            downloaders = new Dictionary<DownloadableAssetType, IAssetDownloader>();

            // A session change that leaves the user signed out cancels all downloads; changes to a
            // signed-in session are ignored.
            signIn.SessionChanged += (_, args) =>
            {
                if (!args.Value.SignInResult.IsSignedIn)
                {
                    CancelAll();
                }
            };

            var downloadableAssetTypes = ((DownloadableAssetType[])Enum.GetValues(typeof(DownloadableAssetType))).Cast<DownloadableAssetType>();

            foreach (var downloadableAssetType in downloadableAssetTypes)
            {
                // A type without a limit of its own in maxActiveDownloads runs one download at a
                // time.
                var downloader = assetDownloaderFactory.Create(apiAssetDownloadFactory, maxActiveDownloads.TryGetValue(downloadableAssetType, out var limit) ? limit : 1);

                // Re-raises the child's event with this object as sender, so listeners need only
                // subscribe here.
                downloader.AssetDownloadCreated += (sender, args) => NotifyAssetDownloadCreated(args.Value);

                downloaders[downloadableAssetType] = downloader;
            }
        }

        public IAssetDownload Create(IDownloadableAsset asset)
        {
            // Uses the zero value of AssetDownloadType.
            return Create(asset, default);
        }

        public IAssetDownload Create(IDownloadableAsset asset, AssetDownloadType assetDownloadType)
        {
            // Every declared enum value has an entry, so only an undefined DownloadableAssetType
            // value throws KeyNotFoundException here.
            return downloaders[asset.DownloadableAssetType].Create(asset, assetDownloadType);
        }

        public void CancelAll()
        {
            foreach (var downloader in downloaders.Values)
            {
                downloader.CancelAll();
            }
        }

        private void NotifyAssetDownloadCreated(IAssetDownload assetDownload)
            => OnAssetDownloadCreated(EventArgs.Create(assetDownload));

        private void OnAssetDownloadCreated(EventArgs<IAssetDownload> eventArgs)
            => AssetDownloadCreated?.Invoke(this, eventArgs);
    }
}
