/*
 * Opens a character's thumbnail image as a stream for a given crop type.
 */
using System;
using System.IO;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Subscription
{
    internal sealed class CharacterMetaRenderer : ICharacterMetaRenderer
    {
        private readonly ICharacterLibrary characterLibrary;
        private readonly ICharacterAssetFactory characterAssetFactory;
        private readonly IPersistence persistence;

        public CharacterMetaRenderer(ICharacterLibrary characterLibrary, ICharacterAssetFactory characterAssetFactory, IPersistence persistence)
        {
            this.characterLibrary = characterLibrary;
            this.characterAssetFactory = characterAssetFactory;
            this.persistence = persistence;
        }

        public Stream Render(string characterId, CropType cropType)
        {
            // The id lookup ignores case. SingleOrDefault throws if two metas match.
            ICharacterMeta meta = characterLibrary.Metas.SingleOrDefault(candidateMeta => candidateMeta.Id.Equals(characterId, StringComparison.OrdinalIgnoreCase));
            if (meta == null)
            {
                // Both an unknown character and a missing thumbnail yield null rather than an
                // exception, so callers must check for null. A non-null stream belongs to the
                // caller to dispose.
                return null;
            }

            IAsset thumbnail = characterAssetFactory.LoadThumbnail(meta, cropType);
            if (thumbnail == null)
            {
                return null;
            }

            return persistence.OpenStream(thumbnail);
        }
    }
}
