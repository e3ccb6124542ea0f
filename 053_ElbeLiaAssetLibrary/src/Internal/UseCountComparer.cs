using System.Collections;
using System.ComponentModel;

namespace ElbeLia.AssetLibrary.Internal;

/// <summary>
/// Defines a natural comparison method that a type can implement to order or sort its instances, based on their <see cref="AssetLibraryItem.UseCountForItemType"/>.
/// </summary>
internal class UseCountComparer : IComparer
{
    private ListSortDirection SortDirection { get; }
    private AssetLibraryItemType ItemType { get; }


    /// <summary>
    /// Initializes a new instance of the <see cref="UseCountComparer" /> class.
    /// </summary>
    /// <param name="sortDirection"></param>
    /// <param name="assetLibraryItemType"></param>
    public UseCountComparer(ListSortDirection sortDirection, AssetLibraryItemType assetLibraryItemType)
    {
        SortDirection = sortDirection;
        this.ItemType = assetLibraryItemType;
    }

    public int Compare(object x, object y)
    {
        if (x is AssetLibraryItem me && y is AssetLibraryItem that)
        {
            // Descending is done by swapping the operands, not by negating, so the result stays
            // correct at any count.
            var v = SortDirection == ListSortDirection.Ascending
                ? me.UseCountForItemType(ItemType).CompareTo(that.UseCountForItemType(ItemType))
                : that.UseCountForItemType(ItemType).CompareTo(me.UseCountForItemType(ItemType));

            if (v == 0)
            {
                // Ties on use count fall back to a natural name order in the same direction, so
                // "Item 2" sorts before "Item 10" when ascending.
                v = new NaturalStringComparer(SortDirection == ListSortDirection.Descending).Compare(me.Name, that.Name);
            }

            return v;
        }

        // Any non-item, including null, sorts ahead of an item; two non-null non-items compare as
        // 1 both ways, so such a mix has no consistent order.
        return x == null ? y == null ? 0 : -1 : 1;
    }
}
