/*
 * Orders character metas or character configurations by most recent use first, using the same
 * last-used lookup for both.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System.Collections.Generic;
    using ThreeSixty.Model;

    internal sealed class RecentlyUsedComparer : IComparer<ICharacterMeta>, IComparer<ICharacterConfiguration>
    {
        private readonly ICharacterUsages characterUsages;

        public RecentlyUsedComparer(ICharacterUsages characterUsages)
        {
            this.characterUsages = characterUsages;
        }

        public int Compare(ICharacterMeta x, ICharacterMeta y)
        {
            // The arguments are reversed so the larger last-used value sorts first. If x's value
            // is greater than y's, the result is negative and x comes before y.
            return characterUsages.GetLastUsed(y).CompareTo(characterUsages.GetLastUsed(x));
        }

        public int Compare(ICharacterConfiguration x, ICharacterConfiguration y)
        {
            return characterUsages.GetLastUsed(y).CompareTo(characterUsages.GetLastUsed(x));
        }
    }
}
