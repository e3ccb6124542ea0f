/*
 * Picks the name for an imported character: an unpublished id is itself the name, and a published
 * one gets its name from the illustrated character factory.
 */
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Import.Common.Characters
{
    internal sealed class NameFactory : INameFactory
    {
        private readonly ICharacterFactory characterFactory;

        public NameFactory(ICharacterFactory characterFactory)
        {
            this.characterFactory = characterFactory;
        }

        public string Create(ICharacterConfiguration characterConfiguration)
        {
            if (!characterFactory.Library.IsPublished(characterConfiguration.CharacterId))
                return characterConfiguration.CharacterId;

            // Any published id goes through IllustratedCharacterFactory, whatever its character
            // type.
            return characterFactory.IllustratedCharacterFactory.GetName(characterConfiguration.CharacterId);
        }
    }
}
