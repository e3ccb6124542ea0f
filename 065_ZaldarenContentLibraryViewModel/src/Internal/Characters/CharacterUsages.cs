/*
 * Adds to the generic Usages base a lookup of when a character was last used.
 */
using System;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    internal sealed class CharacterUsages : Usages<ICharacterConfiguration, ICharacterConfigurationUsage>, ICharacterUsages
    {
        public CharacterUsages(IUsagePersistence<ICharacterConfiguration, ICharacterConfigurationUsage> usagePersistence, Zaldaren.Model.ILegacyAnalytics analytics) : base(usagePersistence,
            analytics)
        {
        }

        public DateTimeOffset GetLastUsed(ICharacterMeta characterMeta)
        {
            // Takes the latest LastUsed among the usages that Equals reports as matching the meta.
            // With no match it returns DateTimeOffset.MinValue, since Max on an empty sequence
            // would throw.
            return UsagePersistence.Any(usage => usage.Equals(characterMeta)) ? UsagePersistence.Where(usage => usage.Equals(characterMeta)).Max(usage => usage.LastUsed) : DateTimeOffset.MinValue;
        }
    }
}
