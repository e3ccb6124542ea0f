using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Brings the thumbnails of the manifest's templates and of their slides up to date.
    /// </summary>
    internal sealed class TemplatesSynchronizer : Synchronizer
    {
        private readonly ITemplateManifest templateManifest;
        private readonly ITemplateAssetFactory templateAssetFactory;
        private readonly IAssetSynchronizer assetSynchronizer;

        public TemplatesSynchronizer(
            ITemplateManifest templateManifest,
            ITemplateAssetFactory templateAssetFactory,
            IAssetSynchronizer assetSynchronizer)
        {
            this.templateManifest = templateManifest;
            this.templateAssetFactory = templateAssetFactory;
            this.assetSynchronizer = assetSynchronizer;
        }

        protected override Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            return Task.WhenAll(templateManifest.Metas.Select(SynchronizeTemplateAsync).ToArray());
        }

        private async Task SynchronizeTemplateAsync(ITemplateMeta templateMeta)
        {
            await assetSynchronizer.SynchronizeAsync(templateAssetFactory.LoadAllThumbnails(templateMeta),
                    templateMeta.Thumbnail.Md5Checksum,
                    () => templateAssetFactory.CreateThumbnail(templateMeta))
                .ConfigureAwait(false);

            await Task.WhenAll(templateMeta.Slides.Select(slideMeta => assetSynchronizer.SynchronizeAsync(
                    templateAssetFactory.LoadAllSlideThumbnails(templateMeta, slideMeta),
                    slideMeta.Thumbnail.Md5Checksum,
                    () => templateAssetFactory.CreateSlideThumbnail(templateMeta, slideMeta)))
                .ToArray()).ConfigureAwait(false);
        }
    }
}
