/*
 * Builds storage paths, loaded assets and downloadable descriptors for content library template
 * thumbnails and their slide thumbnails, rooted in the content library templates container. Slide
 * thumbnail paths sit under the template's base path from GetBasePath, so the same slide id under
 * two templates maps to different places. Every thumbnail path ends with its MD5 checksum. The
 * Create methods pair that path with the checksum, the thumbnail asset type and a URL versioned
 * for that type.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// An implementation of the <see cref="ITemplateAssetFactory"/> interface.
    /// </summary>
    internal sealed class TemplateAssetFactory : PackageAssetFactory<Model.ITemplateMeta>, Model.ITemplateAssetFactory
    {
        private const string TemplatePackageContainerName = "F34676E2";
        private const string SlidesContainerName = "6653E6B0";
        private const string TemplateThumbnailsContainerName = "E1FC6D4A";

        /// <summary>
        /// Assigned once in the constructor from containerNames.ContentLibraryTemplates.
        /// </summary>
        protected override string ContainerName { get; }

        protected override string PackageContainerName => TemplatePackageContainerName;

        protected override string ThumbnailsContainerName => TemplateThumbnailsContainerName;

        protected override Model.DownloadableAssetType DownloadableAssetType => Model.DownloadableAssetType.TemplateThumbnail;

        public TemplateAssetFactory(IPersistence persistence, IPersistencePathFactory persistencePathFactory, Model.IAssetFactory assetFactory, IRequestConfiguration requestConfiguration, IContainerNames containerNames, IApiVersionProvider apiVersionProvider)
            : base(persistence, persistencePathFactory, assetFactory, requestConfiguration, apiVersionProvider)
        {
            ContainerName = containerNames.ContentLibraryTemplates;
        }

        /// <summary>
        /// Lists all stored assets in the template's thumbnail container regardless of checksum,
        /// not only the current thumbnail.
        /// </summary>
        public IEnumerable<IAsset> LoadAllThumbnails(Model.ITemplateMeta templateMeta)
        {
            return LoadAllAssets(GetThumbnailContainerPath(templateMeta));
        }

        public IAsset LoadThumbnail(Model.ITemplateMeta templateMeta)
        {
            return LoadAsset(GetThumbnailPath(templateMeta));
        }

        public IAsset LoadThumbnail(Model.ISlideMeta slideMeta)
        {
            // No template argument is given here, so the slide's PackageReference stands in as the
            // template when building the path; it must resolve to the same template used when the
            // thumbnail was created, or the lookup reads a different location.
            return LoadAsset(GetSlideThumbnailPath(slideMeta.PackageReference, slideMeta));
        }

        public IDownloadableAsset CreateThumbnail(Model.ITemplateMeta templateMeta)
        {
            return AssetFactory.Create(GetThumbnailPath(templateMeta),
                templateMeta.Thumbnail.Md5Checksum, 
                DownloadableAssetType,
                templateMeta.Thumbnail.Url.Version(ApiVersionProvider.GetApiVersion(DownloadableAssetType)));
        }

        public IEnumerable<IAsset> LoadAllSlideThumbnails(Model.ITemplateMeta templateMeta, Model.ISlideMeta slideMeta)
        {
            return LoadAllAssets(GetSlideThumbnailContainerPath(templateMeta,slideMeta));
        }

        public IDownloadableAsset CreateSlideThumbnail(Model.ITemplateMeta templateMeta, Model.ISlideMeta slideMeta)
        {
            // Path and descriptor use the same slide checksum, so the stored file lands where
            // LoadThumbnail(ISlideMeta) later reads, provided the slide's PackageReference matches
            // templateMeta.
            return AssetFactory.Create(GetSlideThumbnailPath(templateMeta, slideMeta), 
                slideMeta.Thumbnail.Md5Checksum,
                DownloadableAssetType,
                slideMeta.Thumbnail.Url.Version(ApiVersionProvider.GetApiVersion(DownloadableAssetType)));
        }

        private IPersistencePath GetThumbnailPath(Model.ITemplateMeta templateMeta)
        {
            return PersistencePathFactory.Create(GetThumbnailContainerPath(templateMeta)
                .Concat(new[] { templateMeta.Thumbnail.Md5Checksum.ToString(CultureInfo.InvariantCulture) }));
        }

        private IPersistencePath GetSlideThumbnailPath(Model.ITemplateMeta templateMeta, Model.ISlideMeta slideMeta)
        {
            // For example, a slide container path ending in [slides, id] plus checksum c becomes
            // [..., slides, id, c]; the invariant culture keeps the checksum text independent of
            // locale.
            return PersistencePathFactory.Create(
                GetSlideThumbnailContainerPath(templateMeta, slideMeta).Concat(new[] { slideMeta.Thumbnail.Md5Checksum.ToString(CultureInfo.InvariantCulture)})
            );
        }

        private IPersistencePath GetSlideThumbnailContainerPath(Model.ITemplateMeta templateMeta, Model.ISlideMeta slideMeta)
        {
            // Appends the slides container name and the slide id to the template's base path.
            return PersistencePathFactory.Create(
                GetBasePath(templateMeta).Concat(new[] { SlidesContainerName, slideMeta.Id})
            );
        }

    }
}
