/*
 * Pairs an HLS output file's relative path with its backing-store item. One constructor builds the
 * store item from the output directory joined with the relative path; the other takes both
 * ready-made, as the deserializer does.
 */
using System.IO;

namespace Zaldaren.Design.Video.Publish.Hls
{
    internal sealed class HlsVideoCacheSubItem
    {
        public HlsVideoCacheSubItem(string outputDirectory, string relativePath)
        {
            this.RelativePath = relativePath;
            this.StoreItem = new PublishBackingStoreItem(Path.Combine(outputDirectory, relativePath));
        }

        public HlsVideoCacheSubItem(string relativePath, PublishBackingStoreItem storeItem)
        {
            this.RelativePath = relativePath;
            this.StoreItem = storeItem;
        }

        public string RelativePath { get; }
        public PublishBackingStoreItem StoreItem { get; }
    }
}
