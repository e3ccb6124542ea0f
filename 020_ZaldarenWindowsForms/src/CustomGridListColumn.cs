/*
 * Base for grid list columns shown with the Custom display type; GridListItemType reports the item
 * class T the column serves.
 */
using System;

namespace Zaldaren.Windows.Forms;

public abstract class CustomGridListColumn<T> : GridListColumn, ICustomGridListColumn
    where T : GridListItem
{
    public CustomGridListColumn(string title, string dataID, int width,
        GridListColumnWidthType widthType) : base(title, dataID, GridListItemDisplayType.Custom,
        width, widthType)
    {
    }

    public Type GridListItemType => typeof(T);
}
