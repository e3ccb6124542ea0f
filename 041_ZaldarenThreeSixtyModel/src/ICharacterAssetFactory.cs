/*
 * Loads or creates thumbnail assets for a character meta at a crop type: LoadAllThumbnails yields
 * several, LoadThumbnail yields one, and CreateThumbnail yields a downloadable asset.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterAssetFactory : IPackageAssetFactory<ICharacterMeta>
    {
        IEnumerable<IAsset> LoadAllThumbnails(ICharacterMeta characterMeta, CropType cropType);
        IAsset LoadThumbnail(ICharacterMeta characterMeta, CropType cropType);

        IDownloadableAsset CreateThumbnail(ICharacterMeta characterMeta, CropType cropType);
    }
}
