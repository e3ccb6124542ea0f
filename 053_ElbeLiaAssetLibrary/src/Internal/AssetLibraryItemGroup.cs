using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ElbeLia.AssetLibrary.Internal
{
    /// <summary>
    /// A row that stands for several items shown as one (a character's poses): it holds them and
    /// counts their uses together.
    /// </summary>
    internal sealed class AssetLibraryItemGroup : AssetLibraryItem
    {
        public AssetLibraryItemGroup(AssetLibraryItemType itemType, IEnumerable<AssetLibraryItem> items)
            : this(itemType, new ObservableCollection<AssetLibraryItem>(items))
        {
        }

        private AssetLibraryItemGroup(AssetLibraryItemType itemType, ObservableCollection<AssetLibraryItem> items)
            : base(itemType, items.SelectMany(item => item.Assets))
        {
            Items = items;
        }

        public ObservableCollection<AssetLibraryItem> Items { get; }

        public int UseCount => Items.Sum(item => item.UseCountForItemType(ItemType));
    }
}
