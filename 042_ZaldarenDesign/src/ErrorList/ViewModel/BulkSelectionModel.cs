/*
 * Tracks which issues are checked for a bulk action, holding the same keys in a list that keeps
 * check order and a hash set for fast lookups. Add and Remove always update both together, and
 * every other change keeps them in step. Each public change raises SelectionChanged once, with
 * only the keys that really changed, and raises nothing when nothing changed. The header state and
 * toggle-all look only at resolvable visible issues, while RetainOnly drops checks whose issues
 * have gone or been resolved.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace Zaldaren.Design.ErrorList.ViewModel;

public sealed class BulkSelectionModel
{
    /// <summary>
    /// The list keeps check order so Anchor can return the earliest key that is still checked.
    /// </summary>
    private readonly List<BulkSelectionKey> checkedKeys = [];
    private readonly HashSet<BulkSelectionKey> checkedKeySet = new();

    public event EventHandler<BulkSelectionChangedEventArgs>? SelectionChanged;

    public int SelectedCount => this.checkedKeys.Count;

    public bool HasSelection => this.checkedKeys.Count > 0;

    /// <summary>
    /// Row actions are turned off while any issue is checked.
    /// </summary>
    public bool AreRowActionsEnabled => !this.HasSelection;

    /// <summary>
    /// For example, checking A and then B gives A; unchecking A then makes B the anchor.
    /// </summary>
    public BulkSelectionKey? Anchor => this.HasSelection ? this.checkedKeys[0] : null;

    public bool IsChecked(IIssueViewModel issue)
    {
        return this.checkedKeySet.Contains(BulkSelectionKey.For(issue));
    }

    public void SetChecked(IIssueViewModel issue, bool isChecked)
    {
        // Issues that are not resolvable are ignored without an event, so they can be neither
        // checked nor unchecked here.
        if (!issue.IsResolvable)
            return;

        BulkSelectionKey key = BulkSelectionKey.For(issue);
        // Add and Remove return false for a duplicate check or for unchecking a key that is not
        // there, so no event fires.
        bool changed = isChecked ? this.Add(key) : this.Remove(key);
        if (!changed)
            return;

        this.OnSelectionChanged(new[] {key});
    }

    public int GetHiddenCount(IEnumerable<IIssueViewModel> visibleIssues)
    {
        // Visible issues are not filtered by resolvability here; for example, with 3 checked keys
        // of which 2 are visible, the result is 1.
        HashSet<BulkSelectionKey> visibleKeys = visibleIssues.Select(BulkSelectionKey.For).ToHashSet();
        return this.checkedKeys.Count(key => !visibleKeys.Contains(key));
    }

    public bool? GetHeaderState(IEnumerable<IIssueViewModel> visibleIssues)
    {
        // Distinct stops duplicate issues from skewing the counts; with no eligible issues,
        // checkedCount is 0 and the header reports false.
        List<BulkSelectionKey> eligibleKeys = EligibleKeys(visibleIssues).ToList();
        int checkedCount = eligibleKeys.Count(this.checkedKeySet.Contains);
        if (checkedCount == 0)
            return false;
        if (checkedCount == eligibleKeys.Count)
            return true;
        // A partial selection, such as 2 of 4 eligible keys checked, gives null for the
        // indeterminate state.
        return null;
    }

    public void ToggleAllVisible(IEnumerable<IIssueViewModel> visibleIssues)
    {
        List<BulkSelectionKey> eligibleKeys = EligibleKeys(visibleIssues).ToList();
        if (eligibleKeys.Count == 0)
            return;

        List<BulkSelectionKey> changedKeys;
        // If every eligible key is already checked, all of them are unchecked; otherwise only the
        // missing ones are checked.
        if (eligibleKeys.All(this.checkedKeySet.Contains))
        {
            this.checkedKeySet.ExceptWith(eligibleKeys);
            // Removing from the list after the set keeps the two in step and keeps the order of
            // the remaining keys.
            this.checkedKeys.RemoveAll(key => !this.checkedKeySet.Contains(key));
            changedKeys = eligibleKeys;
        }
        else
        {
            // Add runs as a side effect inside Where, and ToList forces it to run; keys already
            // checked return false and stay out of changedKeys.
            changedKeys = eligibleKeys.Where(this.Add).ToList();
        }

        if (changedKeys.Count > 0)
            this.OnSelectionChanged(changedKeys);
    }

    public void RetainOnly(IEnumerable<IIssueViewModel> currentIssues)
    {
        if (!this.HasSelection)
            return;

        // Resolved issues count as absent, so their checks are dropped even while the issues are
        // still listed.
        HashSet<BulkSelectionKey> currentKeys = currentIssues
            .Where(issue => !issue.IsResolved)
            .Select(BulkSelectionKey.For)
            .ToHashSet();
        List<BulkSelectionKey> removedKeys = this.checkedKeys
            .Where(key => !currentKeys.Contains(key))
            .ToList();
        if (removedKeys.Count == 0)
            return;

        this.checkedKeys.RemoveAll(key => !currentKeys.Contains(key));
        this.checkedKeySet.ExceptWith(removedKeys);
        this.OnSelectionChanged(removedKeys);
    }

    public void Clear()
    {
        if (!this.HasSelection)
            return;

        // The keys are copied before clearing so the event can still report them.
        var removedKeys = this.checkedKeys.ToList();
        this.checkedKeys.Clear();
        this.checkedKeySet.Clear();
        this.OnSelectionChanged(removedKeys);
    }

    private static IEnumerable<BulkSelectionKey> EligibleKeys(IEnumerable<IIssueViewModel> issues)
    {
        return issues
            .Where(issue => issue.IsResolvable)
            .Select(BulkSelectionKey.For)
            .Distinct();
    }

    private bool Add(BulkSelectionKey key)
    {
        if (!this.checkedKeySet.Add(key))
            return false;

        this.checkedKeys.Add(key);
        return true;
    }

    private bool Remove(BulkSelectionKey key)
    {
        if (!this.checkedKeySet.Remove(key))
            return false;

        this.checkedKeys.Remove(key);
        return true;
    }

    /// <summary>
    /// The event arguments list changed keys whether they were added or removed.
    /// </summary>
    private void OnSelectionChanged(IReadOnlyCollection<BulkSelectionKey> changedKeys)
    {
        this.SelectionChanged?.Invoke(this, new BulkSelectionChangedEventArgs(changedKeys));
    }
}
