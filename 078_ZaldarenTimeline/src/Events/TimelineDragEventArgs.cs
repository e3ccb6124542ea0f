/*
 * Drag event data holding a settable x position and an index, which the one-argument constructor
 * sets to -1.
 */
using System;
namespace Zaldaren.Timeline.Events;

public sealed class TimelineDragEventArgs : EventArgs
{
    public int X { get; set; }
    public int Index { get; set; }

    public TimelineDragEventArgs(int x)
    {
        X = x;
        Index = -1;
    }

    public TimelineDragEventArgs(int x, int index)
    {
        X = x;
        Index = index;
    }
}
