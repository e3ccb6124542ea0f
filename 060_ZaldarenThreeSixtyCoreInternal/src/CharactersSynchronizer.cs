using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Brings every crop thumbnail of the manifest's characters up to date; the legacy
    /// characters (installed with the program) are left alone.
    /// </summary>
    internal sealed class CharactersSynchronizer : Synchronizer
    {
        private readonly ICharacterManifest characterManifest;
        private readonly ICharacterAssetFactory characterAssetFactory;
        private readonly IAssetSynchronizer assetSynchronizer;
        private readonly HashSet<string> legacyCharacterIds;

        public CharactersSynchronizer(
            ICharacterManifest characterManifest,
            ICharacterAssetFactory characterAssetFactory,
            IAssetSynchronizer assetSynchronizer,
            IEnumerable<string> legacyCharacterIds)
        {
            this.characterManifest = characterManifest;
            this.characterAssetFactory = characterAssetFactory;
            this.assetSynchronizer = assetSynchronizer;
            this.legacyCharacterIds = new HashSet<string>(legacyCharacterIds ?? Enumerable.Empty<string>());
        }

        protected override Task SynchronizeCoreAsync(CancellationToken cancellationToken)
        {
            return Task.WhenAll(characterManifest.Metas
                .Where(meta => !legacyCharacterIds.Contains(meta.Id))
                .SelectMany(meta => meta.Thumbnails.Select(thumbnail => assetSynchronizer.SynchronizeAsync(
                    characterAssetFactory.LoadAllThumbnails(meta, thumbnail.Key),
                    thumbnail.Value.Md5Checksum,
                    () => characterAssetFactory.CreateThumbnail(meta, thumbnail.Key))))
                .ToArray());
        }
    }
}
