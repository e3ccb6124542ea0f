/*
 * Turns a review item id into a readable thumbnail stream. It looks the item up in the manifest,
 * gets its stored thumbnail from the asset factory, opens it through persistence and checks that
 * it decodes as an image. A thumbnail that fails the check is closed and deleted, and the caller
 * gets null, the same as for an unknown id or a missing asset.
 */
using System;
using System.IO;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ReviewItemMetaRenderer : IReviewItemMetaRenderer
    {
        private readonly IManifest<IReviewItemMeta> manifest;
        private readonly IReviewItemAssetFactory reviewItemAssetFactory;
        private readonly IPersistence persistence;

        public ReviewItemMetaRenderer(IManifest<IReviewItemMeta> manifest, IReviewItemAssetFactory reviewItemAssetFactory, IPersistence persistence)
        {
            this.manifest = manifest;
            this.reviewItemAssetFactory = reviewItemAssetFactory;
            this.persistence = persistence;
        }

        public Stream Render(string id)
        {
            // Ids match by exact, case-sensitive ordinal comparison, and the first match wins.
            var meta = manifest.Metas.FirstOrDefault(meta => meta.Id.Equals(id, StringComparison.Ordinal));
            if (meta == null)
            {
                return null;
            }
            var asset = reviewItemAssetFactory.LoadThumbnail(meta, false);
            if (asset == null)
            {
                return null;
            }

            var thumbnailStream = persistence.OpenStream(asset);

            if (TryValidateImage(thumbnailStream))
            {
                // On success the caller owns the returned stream and must dispose it.
                return thumbnailStream;
            }

            thumbnailStream.Dispose();
            TryDeleteInvalidThumbnail(asset);
            return null;
        }

        private static bool TryValidateImage(Stream thumbnailStream)
        {
            try
            {
                // Decoding with validateImageData true reads the image and moves the stream
                // position. The position is reset to 0 so the caller reads from the start. Any
                // exception counts as an invalid image.
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(thumbnailStream, useEmbeddedColorManagement: false, validateImageData: true))
                {
                    thumbnailStream.Position = 0;
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void TryDeleteInvalidThumbnail(IAsset thumbnail)
        {
            try
            {
                persistence.Delete(thumbnail);
            }
            catch (Exception)
            {
                // Cleanup is best-effort
            }
        }
    }
}
