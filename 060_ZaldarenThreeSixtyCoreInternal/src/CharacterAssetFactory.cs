using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Content library character packages and their thumbnails, one folder per crop, each
    /// thumbnail file named by its checksum so that a stale copy can be told apart.
    /// </summary>
    internal sealed class CharacterAssetFactory : PackageAssetFactory<ICharacterMeta>, ICharacterAssetFactory
    {
        private const string CharacterPackageContainerName = "CharacterPackages";
        private const string CharacterThumbnailsContainerName = "CharacterThumbnails";

        protected override string ContainerName { get; }

        protected override string PackageContainerName => CharacterPackageContainerName;

        protected override string ThumbnailsContainerName => CharacterThumbnailsContainerName;

        protected override DownloadableAssetType DownloadableAssetType => DownloadableAssetType.ContentLibraryCharacter;

        public CharacterAssetFactory(IPersistence persistence, IPersistencePathFactory persistencePathFactory, IAssetFactory assetFactory, IRequestConfiguration requestConfiguration, IContainerNames containerNames, IApiVersionProvider apiVersionProvider)
            : base(persistence, persistencePathFactory, assetFactory, requestConfiguration, apiVersionProvider)
        {
            ContainerName = containerNames.ContentLibraryCharacters;
        }

        public IEnumerable<IAsset> LoadAllThumbnails(ICharacterMeta characterMeta, CropType cropType)
        {
            return LoadAllAssets(GetCropContainerPath(characterMeta, cropType));
        }

        public IAsset LoadThumbnail(ICharacterMeta characterMeta, CropType cropType)
        {
            return LoadAsset(GetThumbnailPath(characterMeta, cropType));
        }

        public IDownloadableAsset CreateThumbnail(ICharacterMeta characterMeta, CropType cropType)
        {
            var thumbnail = characterMeta.Thumbnails[cropType];
            return AssetFactory.Create(GetThumbnailPath(characterMeta, cropType),
                thumbnail.Md5Checksum,
                DownloadableAssetType,
                thumbnail.Url.Version(ApiVersionProvider.GetApiVersion(DownloadableAssetType)));
        }

        private IPersistencePath GetThumbnailPath(ICharacterMeta characterMeta, CropType cropType)
        {
            return PersistencePathFactory.Create(GetCropContainerPath(characterMeta, cropType)
                .Concat(new[] { characterMeta.Thumbnails[cropType].Md5Checksum.ToString(CultureInfo.InvariantCulture) }));
        }

        private IPersistencePath GetCropContainerPath(ICharacterMeta characterMeta, CropType cropType)
        {
            return PersistencePathFactory.Create(GetThumbnailContainerPath(characterMeta).Concat(new[] { cropType.ToString() }));
        }
    }
}
