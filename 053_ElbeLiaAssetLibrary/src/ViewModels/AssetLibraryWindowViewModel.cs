using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Scope;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Wpf;

namespace ElbeLia.AssetLibrary.ViewModels;

/// <summary>
/// The media library window's state: its items, the kind of item shown (the filter, one property
/// pane per kind), the search text, the scope and the selection. While it lives it answers the
/// history data's request for the open library, so undo and redo bring back its selection.
/// Written from its callers.
/// </summary>
internal sealed class AssetLibraryWindowViewModel : NotifyPropertyChangedSource, IDisposable
{
    private readonly IDisposable historyRequests;
    private AssetPropertiesViewModelBase selectedFilter;
    private string filterText;
    private IAssetLibraryScope selectedScope;
    private AssetLibraryItem selectedItem;
    private IList selectedItems = new List<AssetLibraryItem>();

    public AssetLibraryWindowViewModel(IEnumerable<AssetPropertiesViewModelBase> filters, ICommand newCommand)
    {
        Filters = filters.ToList();
        selectedFilter = Filters.FirstOrDefault();
        NewCommand = newCommand;
        historyRequests = Messages.Observe<AssetLibraryHistoryEventArgs>().Subscribe(args => args.ViewModel = this);
    }

    public IReadOnlyList<AssetPropertiesViewModelBase> Filters { get; }

    public ObservableCollection<AssetLibraryItem> Items { get; } = new ObservableCollection<AssetLibraryItem>();

    /// <summary>
    /// Adds an item of the selected kind.
    /// </summary>
    public ICommand NewCommand { get; }

    public AssetPropertiesViewModelBase SelectedFilter
    {
        get => selectedFilter;
        set => SetField(ref selectedFilter, value);
    }

    public string FilterText
    {
        get => filterText;
        set => SetField(ref filterText, value);
    }

    public IAssetLibraryScope SelectedScope
    {
        get => selectedScope;
        set => SetField(ref selectedScope, value);
    }

    public AssetLibraryItem SelectedItem
    {
        get => selectedItem;
        set => SetField(ref selectedItem, value);
    }

    /// <summary>
    /// The selected rows; the selected kind's pane shows them.
    /// </summary>
    public IList SelectedItems
    {
        get => selectedItems;
        set
        {
            if (SetField(ref selectedItems, value) && SelectedFilter != null)
            {
                SelectedFilter.SelectedItems = value?.Cast<AssetLibraryItem>().ToList();
            }
        }
    }

    public void ClearSearch() => FilterText = string.Empty;

    public void SelectFilterForItemType(AssetLibraryItemType itemType) =>
        SelectedFilter = Filters.FirstOrDefault(filter => filter.ItemType == itemType) ?? SelectedFilter;

    /// <summary>
    /// Selects the items of the selected kind that hold any of the given assets.
    /// </summary>
    public void SelectItemsWithGuids(Guid[] guids)
    {
        var items = Items.Where(item => item.ItemType == SelectedFilter?.ItemType && item.Guids.Any(guids.Contains)).ToList();
        SelectedItems = items;
        SelectedItem = items.FirstOrDefault();
    }

    public void Dispose() => historyRequests.Dispose();
}
