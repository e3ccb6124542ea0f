/*
 * Asset that adds, to the base asset's path and checksum, the downloadable source it is resized
 * from and the largest size allowed.
 */
using Zaldaren.ThreeSixty.Model;
using System.Drawing;
namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ResizeableAsset : Asset, IResizeableAsset
    {
        public IDownloadableAsset Source { get; }
        public Size MaximumSize { get; }

        public ResizeableAsset(IPersistencePath path, string checksum, IDownloadableAsset source, Size maximumSize)
            : base(path, checksum)
        {
            Source = source;
            MaximumSize = maximumSize;
        }
    }
}
