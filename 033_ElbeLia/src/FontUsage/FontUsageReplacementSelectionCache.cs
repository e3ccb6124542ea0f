/*
 * Remembers the replacement fonts chosen in a tree of font group view models, so that the choices
 * can be written back after the tree is rebuilt. Each choice is stored under either a per-font
 * group key or a per-usage key. CaptureFrom walks groups, then scenes, slides and items, storing
 * each non-blank selection and removing the key for each blank one. PruneTo drops entries that
 * match none of a given usage list. RestoreTo walks the same tree, writes stored values back and
 * discards any value the view model then reports as invalid, so a selection carries over only if
 * it was captured before the restore.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.FontUsage;

internal sealed class FontUsageReplacementSelectionCache
{
    /// <summary>
    /// Holds only non-blank font names: capturing a blank selection removes its key, and restoring
    /// an invalid one removes it too.
    /// </summary>
    private readonly Dictionary<FontUsageReplacementSelectionKey, string> selections =
        new Dictionary<FontUsageReplacementSelectionKey, string>();

    public void Clear()
    {
        selections.Clear();
    }

    public string GetGroupSelection(string sourceFontName)
    {
        // A blank name returns the empty string without building a key; empty means no stored
        // selection.
        if (string.IsNullOrWhiteSpace(sourceFontName))
        {
            return string.Empty;
        }

        // Group keys compare font names ignoring case, so "Arial" and "arial" read the same entry.
        return selections.TryGetValue(FontUsageReplacementSelectionKey.ForGroup(sourceFontName), out var value)
            ? value
            : string.Empty;
    }

    public string GetItemSelection(FontUsage usage)
    {
        if (usage == null)
        {
            return string.Empty;
        }

        return selections.TryGetValue(FontUsageReplacementSelectionKey.ForUsage(usage), out var value)
            ? value
            : string.Empty;
    }

    public void CaptureFrom(IReadOnlyCollection<FontGroupViewModel> fontGroups)
    {
        // Keys whose group or item is not visited in this walk keep their old values, since only
        // visited keys are overwritten or removed.
        foreach (var fontGroup in fontGroups)
        {
            CaptureGroupSelection(fontGroup.FontName, fontGroup.SelectedReplacementFont);

            foreach (var sceneGroup in fontGroup.SceneGroups)
            {
                foreach (var slideGroup in sceneGroup.SlideGroups)
                {
                    foreach (var item in slideGroup.Items)
                    {
                        CaptureItemSelection(item.Usage, item.SelectedReplacementFont);
                    }
                }
            }
        }
    }

    public void PruneTo(IReadOnlyList<FontUsage> usages)
    {
        // A null or empty list leaves no key that could match, so every entry is dropped.
        if (usages == null || usages.Count == 0)
        {
            Clear();
            return;
        }

        var validKeys = BuildValidKeys(usages);
        // The keys to remove are copied with ToList first, because removing from the dictionary
        // while enumerating its Keys would throw.
        foreach (var key in selections.Keys.Where(key => !validKeys.Contains(key)).ToList())
        {
            selections.Remove(key);
        }
    }

    public void RestoreTo(IReadOnlyCollection<FontGroupViewModel> fontGroups)
    {
        foreach (var fontGroup in fontGroups)
        {
            RestoreGroupSelection(fontGroup);

            foreach (var sceneGroup in fontGroup.SceneGroups)
            {
                foreach (var slideGroup in sceneGroup.SlideGroups)
                {
                    foreach (var item in slideGroup.Items)
                    {
                        RestoreItemSelection(item);
                    }
                }
            }
        }
    }

    private void CaptureGroupSelection(string sourceFontName, string selectedReplacementFont)
    {
        var key = FontUsageReplacementSelectionKey.ForGroup(sourceFontName);
        // A blank selection deletes the stored value, so clearing a choice is remembered as
        // cleared instead of bringing back an older one.
        if (string.IsNullOrWhiteSpace(selectedReplacementFont))
        {
            selections.Remove(key);
            return;
        }

        selections[key] = selectedReplacementFont;
    }

    private void CaptureItemSelection(FontUsage usage, string selectedReplacementFont)
    {
        var key = FontUsageReplacementSelectionKey.ForUsage(usage);
        if (string.IsNullOrWhiteSpace(selectedReplacementFont))
        {
            selections.Remove(key);
            return;
        }

        selections[key] = selectedReplacementFont;
    }

    private void RestoreGroupSelection(FontGroupViewModel fontGroup)
    {
        var selectedReplacementFont = GetGroupSelection(fontGroup.FontName);
        if (string.IsNullOrWhiteSpace(selectedReplacementFont))
        {
            return;
        }

        // Validity is read after assigning, because the view model judges the value it currently
        // holds; an invalid value is reset there and dropped here so it is not restored again.
        fontGroup.SelectedReplacementFont = selectedReplacementFont;
        if (!fontGroup.IsReplacementFontValid)
        {
            fontGroup.SelectedReplacementFont = string.Empty;
            selections.Remove(FontUsageReplacementSelectionKey.ForGroup(fontGroup.FontName));
        }
    }

    private void RestoreItemSelection(FontUsageItemViewModel item)
    {
        var selectedReplacementFont = GetItemSelection(item.Usage);
        if (string.IsNullOrWhiteSpace(selectedReplacementFont))
        {
            return;
        }

        // Same rule as for groups: assign, check the item's validity, and on failure clear both
        // the item and the stored entry.
        item.SelectedReplacementFont = selectedReplacementFont;
        if (!item.IsReplacementFontValid)
        {
            item.SelectedReplacementFont = string.Empty;
            selections.Remove(FontUsageReplacementSelectionKey.ForUsage(item.Usage));
        }
    }

    /// <summary>
    /// Each usage adds its own item key and the group key of its font, so a group selection
    /// survives while at least one usage of that font remains; for example, usages only of "Arial"
    /// remove a stored "Calibri" group entry.
    /// </summary>
    private static HashSet<FontUsageReplacementSelectionKey> BuildValidKeys(IReadOnlyList<FontUsage> usages)
    {
        var keys = new HashSet<FontUsageReplacementSelectionKey>();
        foreach (var usage in usages)
        {
            keys.Add(FontUsageReplacementSelectionKey.ForUsage(usage));
            keys.Add(FontUsageReplacementSelectionKey.ForGroup(usage.FontName));
        }

        return keys;
    }
}
