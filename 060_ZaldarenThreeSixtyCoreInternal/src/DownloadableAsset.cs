/*
 * An Asset that carries its download source: an asset type and a versioned URI fixed at
 * construction, plus a settable KeepMetaData flag. DownloaderSelector reads the type and URI to
 * pick a downloader.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class DownloadableAsset : Asset, IDownloadableAsset
    {
        public DownloadableAssetType DownloadableAssetType { get; }
        public VersionedUri Uri { get; }
        public bool KeepMetaData { get; set; }

        public DownloadableAsset(
            IPersistencePath persistencePath,
            string checksum,
            DownloadableAssetType downloadableAssetType,
            VersionedUri uri) : base(persistencePath, checksum)
        {
            DownloadableAssetType = downloadableAssetType;
            Uri = uri;
        }

        public override string ToString()
        {
            // Shows Id and Checksum from the base together with Uri; the type and KeepMetaData are
            // left out.
            return $"{nameof(DownloadableAsset)} {{Id={Id}, Checksum={Checksum}, Uri={Uri}}}";
        }
    }
}
