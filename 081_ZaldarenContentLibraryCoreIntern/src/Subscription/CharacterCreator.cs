/*
 * Builds character objects from character metas and caches them by package MD5 checksum. A cached
 * character is reused only while its package is still valid. Otherwise it is dropped and rebuilt,
 * as an illustrated or photographic character.
 */
using System;
using System.Collections.Concurrent;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Subscription
{
    internal sealed class CharacterCreator : ICharacterCreator
    {
        private readonly ConcurrentDictionary<string, ICharacter> characters;
        private readonly ICharacterDataFactory characterDataFactory;
        private readonly ICryptorFactory cryptorFactory;
        /// <summary>
        /// Holds the photographic factory passed to the constructor. It is given only to
        /// photographic characters, as an extra factory alongside the shared one.
        /// </summary>
        private readonly ICryptorFactory photographicCharacterImageCryptorFactory;

        public CharacterCreator(ICharacterDataFactory characterDataFactory, ICryptorFactory cryptorFactory, PhotographicCharacterCryptorFactory photographicCharacterImageCryptorFactory)
        {
            this.characterDataFactory = characterDataFactory;
            this.cryptorFactory = cryptorFactory;
            this.photographicCharacterImageCryptorFactory = photographicCharacterImageCryptorFactory;
            characters = new ConcurrentDictionary<string, ICharacter>();
        }

        public ICharacter Create(ICharacterMeta characterMeta)
        {
            ICharacter character;

            if (characters.TryGetValue(characterMeta.Package.Md5Checksum, out character))
            {
                // An invalid cached entry is removed here so the following GetOrAdd builds a fresh
                // character instead of returning the stale one.
                if (character.IsPackageValid)
                {
                    return character;
                }

                characters.TryRemove(characterMeta.Package.Md5Checksum, out character);
            }

            // ConcurrentDictionary may run this factory more than once under contention. Only one
            // result is stored and returned to every caller.
            return characters.GetOrAdd(characterMeta.Package.Md5Checksum, _ =>
            {
                switch(characterMeta.CharacterType)
                { 
                    case CharacterType.Illustrated:
                        return new IllustratedCharacter(characterMeta, characterDataFactory.Create(characterMeta), new IllustratedCharacterMetadataParser(new IllustratedCharacterPartDeserializer()), cryptorFactory);

                    case CharacterType.Photographic:
                        return new PhotographicCharacter(characterMeta, characterDataFactory.Create(characterMeta), new PhotographicCharacterMetadataParser(new PhotographicCharacterPoseDeserializer()), cryptorFactory,
                            photographicCharacterImageCryptorFactory);
                }

                // Any other CharacterType ends here. For example, a SpeechBubble meta throws
                // ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException();
            });
        }
    }
}
