/*
 * Finds a slide's thumbnail asset and opens it through persistence, first fetching it with the
 * downloader if it cannot be loaded. Both versions return null when the template or slide is
 * missing, no downloader is set, the download fails, or the thumbnail still cannot be loaded after
 * it.
 */
using Zaldaren.ThreeSixty.Model;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class SlideMetaRenderer : ISlideMetaRenderer, IAsyncSlideMetaRenderer
    {
        private readonly ITemplateLibrary templateLibrary;
        private readonly ITemplateAssetFactory templateAssetFactory;
        private readonly IPersistence persistence;
        private readonly IThumbnailDownloader thumbnailDownloader;

        public SlideMetaRenderer(ITemplateLibrary templateLibrary, ITemplateAssetFactory templateAssetFactory, IPersistence persistence, IThumbnailDownloader thumbnailDownloader)
        {
            this.templateLibrary = templateLibrary;
            this.templateAssetFactory = templateAssetFactory;
            this.persistence = persistence;
            this.thumbnailDownloader = thumbnailDownloader;
        }

        public Stream Render(string templateId, string slideId)
        {
            // Ids match case-insensitively; SingleOrDefault returns null if no template with this
            // id holds the slide, and throws if more than one does.
            var templateMeta = templateLibrary.Metas.Where(meta => meta.Id.Equals(templateId, System.StringComparison.OrdinalIgnoreCase)).SingleOrDefault(meta => meta.Slides.Any(slide => slide.Id.Equals(slideId, System.StringComparison.OrdinalIgnoreCase)));
            if (templateMeta == null) return null;
            var slideMeta = templateMeta.Slides.Single(candidate => candidate.Id.Equals(slideId, System.StringComparison.OrdinalIgnoreCase));
            var slideAsset = templateAssetFactory.LoadThumbnail(slideMeta);
            if (slideAsset == null)
            {
                // Comparing with != true treats a missing downloader and a failed download alike,
                // returning null in both cases.
                if (thumbnailDownloader?.EnsureDownloaded(templateAssetFactory.CreateSlideThumbnail(templateMeta, slideMeta)) != true)
                    return null;
                // Loading again picks up the thumbnail the download just provided.
                slideAsset = templateAssetFactory.LoadThumbnail(slideMeta);
            }
            if (slideAsset == null) return null;
            return persistence.OpenStream(slideAsset);
        }

        public async Task<Stream> RenderAsync(string templateId, string slideId, CancellationToken cancellationToken)
        {
            // Cancellation is checked only here and inside the download call.
            cancellationToken.ThrowIfCancellationRequested();
            // Unlike Render, the template is chosen by id alone and the slide is then looked up
            // inside it; duplicate template or slide ids throw.
            var templateMeta = templateLibrary.Metas.SingleOrDefault(meta => meta.Id.Equals(templateId, System.StringComparison.OrdinalIgnoreCase));
            var slideMeta = templateMeta?.Slides.SingleOrDefault(meta => meta.Id.Equals(slideId, System.StringComparison.OrdinalIgnoreCase));
            if (slideMeta == null) return null;
            var slideAsset = templateAssetFactory.LoadThumbnail(slideMeta);
            if (slideAsset == null)
            {
                if (thumbnailDownloader == null || !await thumbnailDownloader.EnsureDownloadedAsync(templateAssetFactory.CreateSlideThumbnail(templateMeta, slideMeta), cancellationToken).ConfigureAwait(false))
                    return null;
                slideAsset = templateAssetFactory.LoadThumbnail(slideMeta);
            }
            return slideAsset == null ? null : persistence.OpenStream(slideAsset);
        }
    }
}
