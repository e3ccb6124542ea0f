using System;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// Asks the image to start editing a layer in place (its text), at the given point of the layer;
/// Select tells whether the layer's content is selected when editing starts.
/// </summary>
public class EditEventArgs : EventArgs
{
    public static new readonly EditEventArgs Empty = new();

    public EditEventArgs(Layer layer = null, int x = 0, int y = 0, object tag = null)
    {
        Layer = layer;
        X = x;
        Y = y;
        Tag = tag;
    }

    public Layer Layer { get; }

    public int X { get; }

    public int Y { get; }

    public object Tag { get; }

    public bool Select { get; set; } = true;
}
