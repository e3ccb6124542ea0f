/*
 * Combines two glossary term lists into a new list. The replace mode chosen at construction sets
 * the starting contents: a copy of the destination for Append, or an empty list for ReplaceAll.
 * Each source term then overwrites the first entry with the same trimmed, case-insensitive term,
 * or is appended if there is none.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player;
internal sealed class PlayerGlossaryTermListMerger : IPlayerGlossaryTermListMerger
{
    private readonly PlayerGlossaryTermMergeReplaceMode replaceMode;

    public PlayerGlossaryTermListMerger(PlayerGlossaryTermMergeReplaceMode replaceMode)
    {
        this.replaceMode = replaceMode;
    }

    /// <summary>
    /// Neither input is modified; the result is a new list.
    /// </summary>
    public IList<PlayerGlossaryTerm> Merge(IEnumerable<PlayerGlossaryTerm> destinationList, IEnumerable<PlayerGlossaryTerm> sourceList)
    {
        var mergedList = InitializeMergedList(destinationList);
        MergeLists(mergedList, sourceList);
        return mergedList;
    }

    private List<PlayerGlossaryTerm> InitializeMergedList(IEnumerable<PlayerGlossaryTerm> destinationList)
    {
        switch (replaceMode)
        {
            case PlayerGlossaryTermMergeReplaceMode.Append:
                return new List<PlayerGlossaryTerm>(destinationList);
            case PlayerGlossaryTermMergeReplaceMode.ReplaceAll:
                return new List<PlayerGlossaryTerm>();
            default:
                // Any other mode value throws here, before any source term is read.
                throw new ArgumentOutOfRangeException(nameof(replaceMode));
        }
    }

    private static void MergeLists(List<PlayerGlossaryTerm> destinationList, IEnumerable<PlayerGlossaryTerm> sourceList)
    {
        foreach (var term in sourceList)
        {
            // "Apple " matches "apple". Source duplicates collapse: in ReplaceAll mode, "Cat" is
            // appended and then replaced by "cat", leaving one entry.
            var existingIndex = destinationList.FindIndex(t => String.Equals(t.Term.Trim(), term.Term.Trim(), StringComparison.InvariantCultureIgnoreCase));

            if (existingIndex >= 0)
            {
                // A fresh term carrying only the term and definition. The source's translation
                // GUID and localized strings are not carried over, and the replaced entry's GUID
                // is dropped.
                destinationList[existingIndex] = new PlayerGlossaryTerm { Term = term.Term, Definition = term.Definition };
            }
            else
            {
                destinationList.Add(new PlayerGlossaryTerm { Term = term.Term, Definition = term.Definition });
            }
        }
    }
}
