/*
 * Event data that carries one Layer, with a shared Empty instance whose Layer is null;
 * LayerMouseEvent's Mouse-prefixed names alias Down, Move and Up.
 */
using System;

namespace Zaldaren.Drawing.Imaging;

/// <summary>LayerEventArgs class</summary>
public class LayerEventArgs : EventArgs
{
    public static new readonly LayerEventArgs Empty = new(null);

    public LayerEventArgs(Layer layer)
    {
        Layer = layer;
    }

    public Layer Layer { get; }
}

public enum LayerMouseEvent
{
    Down,
    Move,
    Up,
    MouseDown = Down,
    MouseMove = Move,
    MouseUp = Up
}
