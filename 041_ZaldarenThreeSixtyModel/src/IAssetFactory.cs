/*
 * Builds assets from a persistence path and a checksum; the other overloads add a download type
 * with a versioned URI, or a downloadable source with a target size.
 */
using System.Drawing;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IAssetFactory
    {
        IAsset Create(IPersistencePath persistencePath, string checksum);
        IDownloadableAsset Create(IPersistencePath persistencePath, string checksum, DownloadableAssetType assetType, VersionedUri uri);
        IResizeableAsset Create(IPersistencePath persistencePath, string checksum, IDownloadableAsset source, Size size);
    }
}
