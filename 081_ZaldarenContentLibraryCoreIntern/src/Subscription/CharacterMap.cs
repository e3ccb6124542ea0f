/*
 * Translates a perpetual character id into its subscription id.
 */
using System;
using System.Linq;

namespace Zaldaren.ContentLibrary.Core.Internal.Subscription
{
    internal sealed class CharacterMap : Internal.CharacterMap
    {
        public override string Map(string characterId)
        {
            // Matching ignores case, and the first entry wins when several match. An id with no
            // entry is returned unchanged.
            MappedCharacter matchedMappedCharacter = MappedCharacters.FirstOrDefault(candidateMappedCharacter => candidateMappedCharacter.PerpetualId.Equals(characterId, StringComparison.OrdinalIgnoreCase)); 
            
            if (matchedMappedCharacter == null)
            { 
                return characterId;
            }

            return matchedMappedCharacter.SubscriptionId;
        }
    }
}
