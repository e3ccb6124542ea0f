using System.Collections.Generic;
namespace Zaldaren.Windows.Forms;

/// <summary>
/// Used to save and restore the state of the tree from a gridlist control
/// </summary>
public sealed class GridListTreeItem
{
    /// <summary>
    /// Children starts empty and is filled by whoever rebuilds the tree; the list object is never
    /// replaced from outside.
    /// </summary>
    public GridListTreeItem(bool selected, IGridListGroup group, IGridListItem item)
    {
        Children = new();
        Selected = selected;
        Group = group;
        Item = item;
    }

    public bool Selected { get; private set; }

    public List<GridListTreeItem> Children { get; private set; }

    public IGridListGroup Group { get; private set; }

    public IGridListItem Item { get; private set; }
}
