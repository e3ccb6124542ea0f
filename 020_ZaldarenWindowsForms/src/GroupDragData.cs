using System;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Captures the information being dragged when dragging a group around the gridlist control
/// </summary>
internal sealed class GroupDragData
{
    /// <summary>
    /// Handle of the grid that started the drag; drop targets compare it so groups cannot be
    /// dropped into another grid.
    /// </summary>
    private readonly IntPtr handle = IntPtr.Zero;

    public GroupDragData(IGridListGroup g, IntPtr handle)
    {
        this.Group = g;
        this.handle = handle;
    }

    public IntPtr Handle
    {
        get { return handle; }
    }

    public IGridListGroup Group { get; set; }
}
