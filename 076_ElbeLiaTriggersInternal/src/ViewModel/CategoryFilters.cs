using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// One category of an editor's options: its name and the options listed under it.
/// </summary>
internal sealed class CategoryFilter
{
    public string Name { get; }

    public IList<ITriggerOption> Options { get; }

    public CategoryFilter(string name, IList<ITriggerOption> options)
    {
        Name = name;
        Options = options;
    }
}

/// <summary>
/// The categories an auto-complete editor shows, one level at a time: expanding a category
/// option shows its sub-categories, and going back returns to the level before.
/// </summary>
internal sealed class CategoryFilters : IEnumerable<CategoryFilter>
{
    private readonly Stack<List<CategoryFilter>> previousLevels = new();
    private List<CategoryFilter> filters = new();

    public bool CanGoBack => previousLevels.Count > 0;

    /// <summary>
    /// Shows the given categories and returns the one that holds the selected option, or the
    /// first when none is selected.
    /// </summary>
    public CategoryFilter NavigateToSelected(IReadOnlyDictionary<string, IList<ITriggerOption>> categorizedOptions)
    {
        previousLevels.Clear();
        filters = categorizedOptions.Select(pair => new CategoryFilter(pair.Key, pair.Value)).ToList();
        return SelectedOrFirst();
    }

    /// <summary>
    /// Shows the options by their editor group and returns the group that holds the selected
    /// option, or the first.
    /// </summary>
    public CategoryFilter NavigateToSelected(IList<ITriggerOption> options)
    {
        previousLevels.Clear();
        filters = options.GroupBy(option => option.EditorGroup ?? string.Empty)
                         .Select(group => new CategoryFilter(group.Key, group.ToList()))
                         .ToList();
        return SelectedOrFirst();
    }

    /// <summary>
    /// Goes one level down into the categories of an expandable option.
    /// </summary>
    public CategoryFilter Expand(IReadOnlyDictionary<string, IList<ITriggerOption>> categorizedOptions)
    {
        previousLevels.Push(filters);
        filters = categorizedOptions.Select(pair => new CategoryFilter(pair.Key, pair.Value)).ToList();
        return SelectedOrFirst();
    }

    /// <summary>
    /// Returns to the level before the last expansion.
    /// </summary>
    public CategoryFilter GoBack()
    {
        if (CanGoBack)
        {
            filters = previousLevels.Pop();
        }

        return SelectedOrFirst();
    }

    /// <summary>
    /// The next or previous category of the level, staying at either end.
    /// </summary>
    public CategoryFilter Move(CategoryFilter current, bool forward)
    {
        int index = filters.IndexOf(current) + (forward ? 1 : -1);
        return index < 0 || index >= filters.Count ? current : filters[index];
    }

    private CategoryFilter SelectedOrFirst()
    {
        return filters.FirstOrDefault(filter => filter.Options.Any(option => option.IsSelected)) ?? filters.FirstOrDefault();
    }

    public IEnumerator<CategoryFilter> GetEnumerator() => filters.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
