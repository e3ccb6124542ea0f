/*
 * Base for character configurations. It fixes the character Id at construction, while each
 * subclass reports which character type it configures.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal abstract class CharacterConfiguration : ICharacterConfiguration
    {
        private readonly string characterId;

        public abstract CharacterType CharacterType { get; }

        public string CharacterId => characterId;

        protected CharacterConfiguration(string characterId)
        {
            this.characterId = characterId;
        }
    }
}
