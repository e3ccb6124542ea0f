using System;
using System.Linq;

namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
    /// <summary>
    /// Maps subscription character ids to their perpetual ids, ignoring case.
    /// </summary>
    internal sealed class CharacterMap : Internal.CharacterMap
    {
        public override string Map(string characterId)
        {
            MappedCharacter matchedMappedCharacter = MappedCharacters.FirstOrDefault(candidateMappedCharacter => candidateMappedCharacter.SubscriptionId.Equals(characterId, StringComparison.OrdinalIgnoreCase));

            if (matchedMappedCharacter == null)
            {
                // Ids without a mapping pass through unchanged.
                return characterId;
            }

            return matchedMappedCharacter.PerpetualId;
        }
    }
}
