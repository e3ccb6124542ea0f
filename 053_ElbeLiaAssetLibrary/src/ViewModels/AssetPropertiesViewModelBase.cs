using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.AssetLibrary.Internal;
using Zaldaren.Wpf;

namespace ElbeLia.AssetLibrary.ViewModels;

/// <summary>
/// The property pane of one kind of item (the library's filter by kind): the kind and the items
/// selected in it; the panes restyle their stacked previews when the selection changes. Written
/// from its callers.
/// </summary>
internal abstract class AssetPropertiesViewModelBase : NotifyPropertyChangedSource
{
    private IList<AssetLibraryItem> selectedItems = Array.Empty<AssetLibraryItem>();

    public abstract AssetLibraryItemType ItemType { get; }

    /// <summary>
    /// Never null: no selection is an empty list.
    /// </summary>
    public IList<AssetLibraryItem> SelectedItems
    {
        get => selectedItems;
        set
        {
            selectedItems = value ?? Array.Empty<AssetLibraryItem>();
            NotifyPropertiesChanged(nameof(SelectedItems), nameof(SelectedItem));
        }
    }

    /// <summary>
    /// The first selected item, or null.
    /// </summary>
    public AssetLibraryItem SelectedItem => SelectedItems.FirstOrDefault();
}
