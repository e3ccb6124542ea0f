/*
 * Per-store settings: the asset type used for downloads and for the API version lookup, and the
 * three container names that form the storage layout.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class PersistedAssetStoreConfiguration
    {
        public DownloadableAssetType DownloadableAssetType { get; set; }
        public string ContainerName { get; set; } = null!;
        public string AssetContainerName { get; set; } = null!;
        public string ThumbnailsContainerName { get; set; } = null!;
    }
}
