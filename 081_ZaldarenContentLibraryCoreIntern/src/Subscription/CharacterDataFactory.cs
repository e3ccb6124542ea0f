/*
 * Creates CharacterData for a meta, pairing its loaded package asset with the shared persistence.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Subscription
{
    internal sealed class CharacterDataFactory : ICharacterDataFactory
    {
        private readonly ICharacterAssetFactory characterAssetFactory;
        private readonly IPersistence persistence;

        public CharacterDataFactory(ICharacterAssetFactory characterAssetFactory, IPersistence persistence)
        {
            this.characterAssetFactory = characterAssetFactory;
            this.persistence = persistence;
        }

        public ICharacterData Create(ICharacterMeta characterMeta)
        {
            // The asset is resolved now, but its stream is opened only later, each time the data
            // opens its zip.
            return new CharacterData(characterAssetFactory.LoadPackage(characterMeta), persistence);
        }
    }
}
