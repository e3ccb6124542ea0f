/*
 * Character package library. It takes its filters from the character manifest provider, blocks
 * removal of legacy characters, and blocks download of unknown characters and of non-trial
 * characters during an active trial. It checks package validity by building the character through
 * the creator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal.Subscription
{
    internal sealed class CharacterLibrary : ContentLibraryPackageLibrary<ICharacterMeta>, ICharacterLibrary
    {
        private readonly ICharacterCreator characterCreator;
        private readonly IEnumerable<string> legacyCharactersIds;
        private readonly ISubscriptionStateProvider subscriptionStateProvider;
        
        public override IEnumerable<IFilter> Filters
        {
            // The cast requires the provider passed in to be the ICharacterManifestDataProvider
            // given to the constructor.
            get { return ((ICharacterManifestDataProvider)PackageManifestDataProvider).CharacterFilters; }
        }

        public IEnumerable<IFilter> PoseFilters
        {
            get { return ((ICharacterManifestDataProvider)PackageManifestDataProvider).PoseFilters; }
        }

        public CharacterLibrary(ICharacterManifestDataProvider characterManifestDataProvider, IPackageDownloader<ICharacterMeta> characterDownloader, IPackageAssetFactory<ICharacterMeta> characterAssetFactory, ICharacterCreator characterCreator,
            ILegacyCharacters legacyCharactersIds, ISubscriptionStateProvider subscriptionStateProvider)
            : base(characterManifestDataProvider, characterDownloader, characterAssetFactory)
        {
            this.characterCreator = characterCreator;
            this.legacyCharactersIds = legacyCharactersIds;
            this.subscriptionStateProvider = subscriptionStateProvider;
        }

        public override bool CanRemove(string packageId)
        {
            // Ids are compared case-insensitively against the legacy list, so "ABC" and "abc" are
            // treated the same.
            return base.CanRemove(packageId) && !legacyCharactersIds.Any(legacyCharacterId => legacyCharacterId.Equals(packageId, StringComparison.OrdinalIgnoreCase));
        }

        protected override bool CanDownload(string packageId)
        {
            // The id match here is exact and case-sensitive. SingleOrDefault throws if two metas
            // share the id.
            ICharacterMeta characterMeta = Metas.SingleOrDefault(meta => meta.Id == packageId);

            if (characterMeta == null)
            {
                return false;
            }

            if (subscriptionStateProvider.State == SubscriptionState.ActiveTrial && !characterMeta.IsAvailableInTrial)
            {
                return false;
            }

            return true;
        }

        protected override bool IsPackageValid(string packageId)
        {
            // Validity comes from the cached or newly built character, so this call may construct
            // and cache a character.
            return characterCreator.Create(FindMatch(packageId)).IsPackageValid;
        }

        protected override IEnumerable<ICharacterMeta> FilterInvalidMetas(IEnumerable<ICharacterMeta> metas)
        {
            // Selects metas that are not speech bubbles and have no Classic thumbnail.
            return metas.Where(meta => meta.CharacterType != CharacterType.SpeechBubble && !meta.Thumbnails.ContainsKey(CropType.Classic));
        }
        
        public void Initialize(ISignIn initializer)
        {
            Initialize();
        }
    }
}
