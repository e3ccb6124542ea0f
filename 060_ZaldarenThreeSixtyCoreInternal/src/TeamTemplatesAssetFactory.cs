/*
 * Builds storage paths, loaded assets and downloadable asset descriptors for team template
 * thumbnails and their slide thumbnails, rooted in the team templates container taken from the
 * container names. Each thumbnail path is a container path followed by the thumbnail's MD5
 * checksum, so a changed checksum yields a new path. The Load methods read what is stored at those
 * paths. The Create methods pair the path with the checksum, the thumbnail asset type and a URL
 * versioned for that type.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Factory class for creating Team Templates related assets
    /// </summary>
    internal sealed class TeamTemplatesAssetFactory : PackageAssetFactory<ITeamTemplate>, ITeamTemplatesAssetFactory {
        private const string TemplatePackageContainerName = "5AC3A266";
        private const string SlidesContainerName = "E6C43884";
        private const string TemplateThumbnailsContainerName = "F08B3AAF";
        
        /// <summary>
        /// Set once in the constructor from containerNames.TeamTemplates; it is the first segment
        /// of every slide thumbnail path built here.
        /// </summary>
        protected override string ContainerName { get; }
        protected override string PackageContainerName => TemplatePackageContainerName;
        protected override string ThumbnailsContainerName => TemplateThumbnailsContainerName;
        
        protected override DownloadableAssetType DownloadableAssetType => DownloadableAssetType.TeamTemplateThumbnail;
       
        public TeamTemplatesAssetFactory(IPersistence persistence, IPersistencePathFactory persistencePathFactory, IAssetFactory assetFactory, IRequestConfiguration requestConfiguration, IContainerNames containerNames, IApiVersionProvider apiVersionProvider)
            : base(persistence, persistencePathFactory, assetFactory, requestConfiguration, apiVersionProvider)
        {
            ContainerName = containerNames.TeamTemplates;
        }
        
        public IAsset LoadThumbnail(ITeamTemplate teamTemplate)
        {
            return LoadAsset(GetThumbnailPath(teamTemplate));
        }

        public IAsset LoadThumbnail(ITeamSlide teamSlide)
        {
            return LoadAsset(GetSlideThumbnailPath(teamSlide));
        }

        /// <summary>
        /// Returns every asset under the template's thumbnail container, whatever checksum it was
        /// stored under, not only the current one.
        /// </summary>
        public IEnumerable<IAsset> LoadAllThumbnails(ITeamTemplate teamTemplate)
        {
            return LoadAllAssets(GetThumbnailContainerPath(teamTemplate));
        }

        public IEnumerable<IAsset> LoadAllSlideThumbnails(ITeamSlide teamSlide)
        {
            return LoadAllAssets(GetSlideThumbnailContainerPath(teamSlide));
        }

        /// <summary>
        /// The checksum passed here is the same value that ends the path, so the stored location
        /// and the checksum the asset is registered with always come from one source.
        /// </summary>
        public IDownloadableAsset CreateThumbnail(ITeamTemplate teamTemplate)
        {
            return AssetFactory.Create(GetThumbnailPath(teamTemplate),
                teamTemplate.Thumbnail.Md5Checksum,
                DownloadableAssetType,
                teamTemplate.Thumbnail.Url.Version(ApiVersionProvider.GetApiVersion(DownloadableAssetType)));
        }
        
        public IDownloadableAsset CreateSlideThumbnail(ITeamTemplate teamTemplate, ITeamSlide teamSlide)
        {
            return AssetFactory.Create(GetSlideThumbnailPath(teamSlide),
                teamSlide.Thumbnail.Md5Checksum,
                DownloadableAssetType,
                teamSlide.Thumbnail.Url.Version(ApiVersionProvider.GetApiVersion(DownloadableAssetType)));
        }

        private IPersistencePath GetThumbnailPath(ITeamTemplate teamTemplate)
        {
            // The checksum is formatted with the invariant culture so the path segment does not
            // vary with the machine's locale; for example, container path [a, b] plus checksum c
            // gives [a, b, c].
            return PersistencePathFactory.Create(GetThumbnailContainerPath(teamTemplate)
                .Concat(new [] {teamTemplate.Thumbnail.Md5Checksum.ToString(CultureInfo.InvariantCulture)})
            );
        }

        private IPersistencePath GetSlideThumbnailPath(ITeamSlide teamSlide)
        {
            return PersistencePathFactory.Create(
                GetSlideThumbnailContainerPath(teamSlide).Concat(new[] { teamSlide.Thumbnail.Md5Checksum.ToString(CultureInfo.InvariantCulture) })
            );
        }

        /// <summary>
        /// Slide paths are built only from the team templates container, the slides container and
        /// the slide id, so they do not depend on which template holds the slide.
        /// </summary>
        private IPersistencePath GetSlideThumbnailContainerPath(ITeamSlide teamSlide)
        {
            return PersistencePathFactory.Create(
                new[] { ContainerName, SlidesContainerName, teamSlide.Id }
            );
        }
    }
}
