/*
 * Holds presenter entries in slide order and turns them into table of contents entries. Visible
 * entries become a tree by level, and hidden ones become a flat list. Nesting depends on list
 * order, because each child is attached under the nearest earlier entry one level up.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Publish.Player.Toc.Model;

namespace ElbeLia.Import.PowerPoint;

public sealed class PresenterLevelEntries : List<PresenterLevelEntry>
{
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Not worth a breaking change")]
    public ITocEntries GetTocEntries()
    {
        var tocEntries = new TocEntries();
        foreach (var presenterEntry in this)
        {
            if (presenterEntry.Hidden)
            {
                // Note: Hidden entries are processed elsewhere.
                continue;
            }
            
            // Build the TOC entries hierarchically.
            if (presenterEntry.Level == 1)
            {
                tocEntries.Add(CreateTocSlideEntry(presenterEntry)!);
            }
            else
            {
                // A level below 1 is logged as an error and then handled like any other child, so
                // it usually lands at top level.
                PowerPointImportLog.Assert(presenterEntry.Level > 1, "Unexpected presenter entry level");
                // For example, levels 1, 2, 2 give one top-level entry with two children, since
                // each level-2 entry finds the first entry as its nearest earlier level 1. If
                // there is no such entry, or that entry is hidden and so has no TOC entry, the
                // child is added at top level instead.
                var presenterParent = FindPreviousAtLevel(presenterEntry, presenterEntry.Level - 1);
                // The parent's TOC entry is found by slide GUID among the entries built so far.
                var tocEntryParent = presenterParent is null ? null : FindTocEntryMatchingPresenterEntry(tocEntries, presenterParent);
                if (tocEntryParent is null)
                {
                    tocEntries.Add(CreateTocSlideEntry(presenterEntry)!);
                }
                else
                {
                    tocEntryParent.Entries.Add(CreateTocSlideEntry(presenterEntry)!);
                }
            }
        }

        return tocEntries;
    }

    /// <summary>
    /// Keeps list order and ignores levels, giving one TOC entry per hidden entry.
    /// </summary>
    public List<ITocEntry?> GetHiddenEntries()
    {
        // Create TOC entries flatly.
        return FindAll(item => item.Hidden).ConvertAll<ITocEntry?>(CreateTocSlideEntry);
    }

    public PresenterLevelEntry? FindPreviousEntry(PresenterLevelEntry startEntry, Predicate<PresenterLevelEntry> predicate)
    {
        PresenterLevelEntry? matchEntry = null;

        // Contains and IndexOf compare by reference, since PresenterLevelEntry defines no Equals.
        // If the same entry appears twice, the search starts from its first position. The result
        // is null when startEntry is not in the list or no earlier entry matches.
        if (Contains(startEntry))
        {
            for (var i = IndexOf(startEntry) - 1; i >= 0; i--)
            {
                var checkEntry = this[i];
                if (!predicate(checkEntry))
                {
                    continue;
                }

                matchEntry = checkEntry;
                break;
            }
        }

        return matchEntry;
    }

    public PresenterLevelEntry? FindPreviousAtLevel(PresenterLevelEntry startEntry, int level)
    {
        return FindPreviousEntry(startEntry, item => item.Level == level);
    }

    private static ITocEntry? FindTocEntryMatchingPresenterEntry(ITocEntries entries, PresenterLevelEntry presenterParent)
    {
        return entries.Find(item => item.ReferenceGuid == presenterParent.Slide.Guid, true);
    }

    private static ITocSlideEntry? CreateTocSlideEntry(PresenterLevelEntry presenterEntry)
    {
        return new TocSlideEntry(presenterEntry.Slide);
    }
}
