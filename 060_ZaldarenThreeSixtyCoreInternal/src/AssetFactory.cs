/*
 * Creates assets through three Create overloads, chosen by the arguments given; each call returns
 * a new object built from those arguments and exposed only through its interface.
 */
using System.Drawing;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class AssetFactory : IAssetFactory
    {
        public IAsset Create(IPersistencePath persistencePath, string checksum) =>
            new Asset(persistencePath, checksum);

        public IDownloadableAsset Create(IPersistencePath persistencePath, string checksum, DownloadableAssetType downloadableAssetType, VersionedUri uri) =>
            new DownloadableAsset(persistencePath, checksum, downloadableAssetType, uri);

        /// <summary>
        /// The source must be an IDownloadableAsset, so a plain IAsset cannot serve as the base of
        /// a resizeable one.
        /// </summary>
        public IResizeableAsset Create(IPersistencePath persistencePath, string checksum, IDownloadableAsset source, Size size) =>
            new ResizeableAsset(persistencePath, checksum, source, size);
    }
}
