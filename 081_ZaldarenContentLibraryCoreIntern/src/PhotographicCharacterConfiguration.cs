/*
 * Configuration for photographic characters that adds a pose id to the character id held by the
 * base class.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class PhotographicCharacterConfiguration : CharacterConfiguration, IPhotographicCharacterConfiguration
    {
        private readonly string poseId;

        public override CharacterType CharacterType => CharacterType.Photographic;

        public string PoseId => poseId;

        internal PhotographicCharacterConfiguration(string characterId, string poseId) : base(characterId)
        {
            this.poseId = poseId;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes both ids, counting a null id as 0, by multiplying by 397 and XORing. The
                // unchecked block lets the multiplication wrap instead of throwing.
                return ((CharacterId != null ? CharacterId.GetHashCode() : 0) * 397) ^ (poseId != null ? poseId.GetHashCode() : 0);
            }
        }
    }
}
