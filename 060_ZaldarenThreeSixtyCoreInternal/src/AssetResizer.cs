using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Makes a resized copy of a downloaded image: the source is downloaded when missing, then
    /// scaled down (never up) to fit the maximum size, keeping its proportions, and stored as PNG.
    /// </summary>
    internal sealed class AssetResizer : IAssetResizer
    {
        private readonly IPersistence persistence;
        private readonly IThumbnailDownloader thumbnailDownloader;

        public AssetResizer(IPersistence persistence, IThumbnailDownloader thumbnailDownloader)
        {
            this.persistence = persistence;
            this.thumbnailDownloader = thumbnailDownloader;
        }

        public async Task<DownloadResult> CreateAsync(IResizeableAsset asset)
        {
            if (!await thumbnailDownloader.EnsureDownloadedAsync(asset.Source, default).ConfigureAwait(false))
            {
                return new DownloadResult(DownloadResultStatus.Failed);
            }

            try
            {
                using (var sourceStream = persistence.OpenStream(asset.Source))
                using (var source = Image.FromStream(sourceStream))
                {
                    var scale = Math.Min(1.0, Math.Min((double)asset.MaximumSize.Width / source.Width, (double)asset.MaximumSize.Height / source.Height));
                    var width = Math.Max(1, (int)Math.Round(source.Width * scale));
                    var height = Math.Max(1, (int)Math.Round(source.Height * scale));
                    using (var resized = new Bitmap(width, height))
                    {
                        using (var graphics = Graphics.FromImage(resized))
                        {
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            graphics.DrawImage(source, 0, 0, width, height);
                        }

                        using (var targetStream = persistence.CreateTemporaryStream(asset))
                        {
                            resized.Save(targetStream, ImageFormat.Png);
                        }
                    }
                }

                persistence.Finalize(asset);
                return new DownloadResult(DownloadResultStatus.Succeeded);
            }
            catch (Exception e)
            {
                persistence.DeleteTemporary(asset);
                return new DownloadResult(DownloadResultStatus.Failed, e);
            }
        }
    }
}
