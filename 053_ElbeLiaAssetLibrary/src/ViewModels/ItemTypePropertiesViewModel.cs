using ElbeLia.AssetLibrary.Internal;

namespace ElbeLia.AssetLibrary.ViewModels;

/// <summary>
/// The library's filter for one kind of item (its property pane's view model): the kind and the
/// items selected in it.
/// </summary>
internal sealed class ItemTypePropertiesViewModel : AssetPropertiesViewModelBase
{
    public ItemTypePropertiesViewModel(AssetLibraryItemType itemType)
    {
        ItemType = itemType;
    }

    public override AssetLibraryItemType ItemType { get; }
}
