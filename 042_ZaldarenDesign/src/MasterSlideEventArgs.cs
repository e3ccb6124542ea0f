/*
 * Event data holding a layout and a Close flag, which stays true unless the two-argument
 * constructor sets it.
 */
using System;
namespace Zaldaren.Design;

public sealed class MasterSlideEventArgs : EventArgs
{
    public bool Close { get; } = true;

    public IBaseLayout Layout { get; }

    public MasterSlideEventArgs(IBaseLayout layout)
    {
        Layout = layout;
    }

    public MasterSlideEventArgs(IBaseLayout layout, bool close) : this(layout)
    {
        Close = close;
    }
}
